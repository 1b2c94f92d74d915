/*
 * Shows a popup with one bonus icon added under icon_root and a label reading an item name times a
 * count, with the count in green. The first overload maps ItemType to matching entries in three
 * arrays; the second takes the bonus type and parameter directly.
 */
using UnityEngine;

public class ui_popup_item_count : ui_popup_message
{
	public enum ItemType
	{
		Money,
		Medal,
		Max
	}

	public GameObject icon_root;

	public UILabel lbl_item;

	/// <summary>
	/// These three arrays are read at the same index, the ItemType value, so their orders must
	/// match.
	/// </summary>
	private string[] item_name = new string[2]
	{
		"コイン",
		"メダル"
	};

	private LdbUser.BonusType[] icon_type = new LdbUser.BonusType[2]
	{
		LdbUser.BonusType.MONEY,
		LdbUser.BonusType.ITEM
	};

	private int[] icon_param = new int[2]
	{
		1,
		10
	};

	public void Init(ItemType item_type, int item_count)
	{
		int num = (int)item_type;
		// Max and higher values return before any icon is added or label text is set.
		if (2 <= num)
		{
			return;
		}
		GameObject gameObject = NGUITools.AddChild(icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		gameObject.GetComponent<BonusIcon>().Init(new LdbUser.BonusData((int)icon_type[num], icon_param[num], string.Empty, 1), PlayerIconManager.E_ICON_TYPE.NONE, null, null, false);
		lbl_item.text = string.Format("{0} × [00FF00]{1}[-]", item_name[num], item_count.ToString("d"));
		Vector3 localScale = lbl_item.transform.localScale;
		// Only x is scaled. For example, a scale of 1 and a relative width of 700 gives a factor
		// of 574/700, about 0.82, so the text narrows to 574 while keeping its height.
		if (574f < localScale.x * lbl_item.relativeSize.x)
		{
			float num2 = 574f / (localScale.x * lbl_item.relativeSize.x);
			localScale.x *= num2;
			lbl_item.transform.localScale = localScale;
		}
	}

	public void Init(LdbUser.BonusType type, int param, int item_count)
	{
		GameObject gameObject = NGUITools.AddChild(icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		gameObject.GetComponent<BonusIcon>().Init(new LdbUser.BonusData((int)type, param, string.Empty, 1), PlayerIconManager.E_ICON_TYPE.NONE, null, null, false);
		lbl_item.text = string.Format("{0} × [00FF00]{1}[-]", LdbUser.GetItemName(type, param), item_count.ToString("d"));
		UI_PDP_Utils.SetUILabelWidth(lbl_item, 574f);
	}
}
