/*
 * Shows one drop-rate entry: a rarity sprite, a percentage label and optional slash separators
 * before and after it. Init removes unwanted slashes and closes the gap a missing trailing slash
 * leaves, then sets the sprite and the formatted text. text_color is an NGUI colour tag placed in
 * front of the number.
 */
using UnityEngine;

public class Probability_Table : MonoBehaviour {

    public UILabel probability_label;
    public GameObject after_slash;
    public GameObject before_slash;
    public UISprite sp_rarity;
	public string text_color = "[FFFFFF]";

	/// <summary>
	/// Scratch vector reused for each of the three left shifts of move_pix (30) units.
	/// </summary>
	Vector3 pos = Vector3.zero;
	float move_pix = 30f;

    private void Awake()
    {

    }

    /// <summary>
    /// 排出確率を表示するパーツ
    /// </summary>
    /// <param name="_probability">数字</param>
    /// <param name="rarity">レアリティ</param>
    /// <param name="_is_after_createSlash">スラッシュ(後ろ)生成の有無</param>
    /// <param name="_is_before_createSlash">スラッシュ(前)生成の有無</param>
    public void Init(double _probability, int rarity, bool _is_after_createSlash, bool _is_before_createSlash)
    {
		print("Rarity: " + rarity);
        // Without the trailing slash, the label, sprite and leading slash all move 30 units left
        // to close the gap.
        if (!_is_after_createSlash)
        {
            GameObject.Destroy(after_slash);
            pos = probability_label.transform.localPosition;
            pos.x -= move_pix;
            probability_label.transform.localPosition = pos;

            pos = sp_rarity.transform.localPosition;
            pos.x -= move_pix;
            sp_rarity.transform.localPosition = pos;

            pos = before_slash.transform.localPosition;
            pos.x -= move_pix;
            before_slash.transform.localPosition = pos;
        }
        if (!_is_before_createSlash)
        {
            GameObject.Destroy(before_slash);
        }
        if (null != sp_rarity)
        {
            sp_rarity.spriteName = UI_PDP_RealityController.GetSpriteName(rarity, UI_PDP_RealityController.E_SIZE.S);
        }
        // For example, 1.5 gives ":[FFFFFF]1.500%", since F3 always prints three decimals.
        probability_label.text = ":" + this.text_color + _probability.ToString("F3") + "%";
    }

    /// <summary>
    /// 未使用。レアリティを色分けしたい時(1つのブロックに二つの%数値が出てくる時を想定)のために残しておきます
    /// </summary>
    /// <param name="_rarity"></param>
    private void ChangeColor(int _rarity)
    {
        switch(_rarity)
        {
            case 5:
				this.text_color = "[FF0000]";
                break;
            case 4:
				this.text_color = "[FFFF00]";
                break;
        }
    }
}
