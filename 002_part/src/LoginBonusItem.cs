/*
 * Fills one row of the login bonus list: it adds a BonusIcon under icon_parent when one is set,
 * sets the name label and shrinks it to at most 420 wide, and shows or hides the top and bottom
 * separator lines.
 */
using UnityEngine;

public class LoginBonusItem : MonoBehaviour
{
    public GameObject icon_parent = null;
    public UILabel lbl_bonus_name = null;
    public GameObject top_separator = null;
    public GameObject bottom_separator = null;

    // Use this for initialization
    public void Init(LdbUser.BonusData bonus_data, bool show_top_separator, bool show_bottom_separator)
    {
        //アイコン
        if (this.icon_parent != null)
        {
            //生成
            GameObject icon = NGUITools.AddChild(this.icon_parent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
            //セットアップ
            icon.GetComponent<BonusIcon>().Init(bonus_data, PlayerIconManager.E_ICON_TYPE.A_NP, null, null, true);
        }

        //アイテム名
        this.lbl_bonus_name.text = bonus_data.name;
        Vector3 font_size = this.lbl_bonus_name.transform.localScale;
        // Same cap as the title: scale.x shrinks so that scale.x times relativeSize.x equals 420.
        if (420f < (font_size.x * this.lbl_bonus_name.relativeSize.x))
        {
            float ratio = 420f / (font_size.x * this.lbl_bonus_name.relativeSize.x);
            font_size.x *= ratio;
            this.lbl_bonus_name.transform.localScale = font_size;
        }

        //区切り線の表示非表示
        this.top_separator.SetActive(show_top_separator);
        this.bottom_separator.SetActive(show_bottom_separator);
    }
}
