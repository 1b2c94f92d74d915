/*
 * Shows one bonus-item row with a rarity icon, name, count and three-decimal percentage.
 */
using UnityEngine;

public class GachaProbPopupOmake02PartsCtrl : MonoBehaviour
{
	private const float TEXT_AREA_WIDTH = 315f;

	public UISprite sp_rarity;
	public UILabel label_name;
	public UILabel label_num;
	public UILabel label_prob;

	public void Init(LdbGacha.OmakeProbability omake)
	{
		// Only type 1 looks up a player master record by param for the rarity sprite; every other
		// type hides the sprite.
		if (omake.type == 1)
		{
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get(omake.param);
			sp_rarity.spriteName = UI_PDP_RealityController.GetSpriteName(master.rarity, UI_PDP_RealityController.E_SIZE.S);
		}
		else
		{
			sp_rarity.gameObject.SetActive(false);
		}

		label_name.text = string.Format("{0}", omake.name);
		label_num.text = string.Format("ｘ{0}", omake.num.ToString());
		label_prob.text = omake.probability.ToString("F3") + "%";

		UI_PDP_Utils.SetUILabelWidth(label_name, TEXT_AREA_WIDTH);
	}
}
