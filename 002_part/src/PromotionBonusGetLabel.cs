using UnityEngine;

// Token: 0x020003F6 RID: 1014
public class PromotionBonusGetLabel : MonoBehaviour
{
	// Token: 0x06002361 RID: 9057 RVA: 0x000EF53C File Offset: 0x000ED73C
	private void Start()
	{
		this.label = base.gameObject.GetComponent<UILabel>();
		// The id and count are forced to 0 here, so the label always takes case 0 and shows the
		// count as "00".
		this.bonusId = 0;
		this.bonusNumber = 0;
		string text = "SNSへ投稿して<";
		switch (this.bonusId)
		{
		case 0:
			text += "ボーナス名";
			break;
		default:
			text += "その他のボーナス";
			break;
		}
		text = text + "×" + this.bonusNumber.ToString("00") + ">をゲット!";
		this.label.text = text;
	}

	// Token: 0x06002362 RID: 9058 RVA: 0x00002DA0 File Offset: 0x00000FA0
	private void Update()
	{
	}

	// Token: 0x04001B6C RID: 7020
	private int bonusId;

	// Token: 0x04001B6D RID: 7021
	private int bonusNumber;

	// Token: 0x04001B6E RID: 7022
	private UILabel label;
}
