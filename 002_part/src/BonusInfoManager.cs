/*
 * Fills one prize block. The heading shows a single rank or a rank range, and one BonusInfo row
 * per reward is stacked downward 100 units apart. The background is then stretched to the measured
 * height of the whole block.
 */
using UnityEngine;

public class BonusInfoManager : MonoBehaviour {

	public UILabel bonusDetailLabel;
	public GameObject bonusInfoParent;
	public UISprite background;

	public void Init(LdbRepresent.RepresentReward reward)
	{
		// Equal bounds, such as 3 and 3, show one rank; otherwise the range runs from high to low,
		// such as 4 to 10.
		if (reward.order_high == reward.order_low) {
			bonusDetailLabel.text = string.Format ("{0:D}位の賞品", reward.order_high);
		} else {
			bonusDetailLabel.text = string.Format ("{0:D}位〜{1:D}位の賞品", reward.order_high, reward.order_low);
		}

		GameObject bonusInfoPrefab = Resources.Load("Prefabs/UI_Parts/EventTop/Represent/BonusInfo") as GameObject;
		float posY = 0;
		foreach (LdbRepresent.RewardData bonus in reward.reward_data) {
			GameObject go = NGUITools.AddChild(bonusInfoParent, bonusInfoPrefab);
			go.transform.localPosition = new Vector3(0, posY, 0);
			go.GetComponent<BonusInfo>().Init(bonus);
			posY -= 100.0f;
		}

		Vector3 size = background.transform.localScale;
		// The bounds are measured after the rows are added so the height covers them all, then
		// trimmed by 5.
		size.y = NGUIMath.CalculateRelativeWidgetBounds(this.transform).size.y - 5;
		background.transform.localScale = size;
	}
}
