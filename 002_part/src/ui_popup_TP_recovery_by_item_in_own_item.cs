/*
 * Builds a popup that spends recovery bottles on TP. Awake reads the user table and caps how many
 * bottles can be chosen. It then fills a pull-down with the counts 1 to N and shows the projected
 * result, and TouchYesButton sends the chosen count. Picking from the pull-down updates
 * use_item_count and marks it to be saved after the request.
 */
using UnityEngine;

public class ui_popup_TP_recovery_by_item_in_own_item : UserDataUpdatePopup
{
	public UILabel label_guide;

	public GameObject dropdown_root;

	public UILabel label_info;

	public GameObject itemShopContents;

	/// <summary>
	/// Set only when the player picks from the pull-down, so an untouched default is never written
	/// back.
	/// </summary>
	private bool do_save_use_item_count;

	private int use_item_count = 1;

	private void Awake()
	{
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		int recovery_bottle = table.Recovery_bottle;
		int currentTp = table.GetCurrentTp();
		int tp_max = table.Tp_max;
		use_item_count = table.DefaultUseTpBottleCount;
		string text = string.Empty;
		// TP restored by one bottle; it is raised to 100 when the maximum is below 100.
		int num = tp_max;
		if (100 > tp_max)
		{
			text = string.Format("TP上限が{0}未満の場合は{0}回復します。", 100);
			num = 100;
		}
		label_guide.text = string.Format("TPを全回復するには\n回復ボトルを　１個　消費します。\n{0}", text);
		// Limits the count so TP stays within 999, with at least 1, then to the bottles owned;
		// e.g. current 300 and 150 per bottle give 699/150 = 4, and owning 2 leaves 2.
		int val = Mathf.Max((999 - currentTp) / num, 1);
		val = ((val > recovery_bottle) ? recovery_bottle : val);
		// The saved default is clamped so the pre-selected entry exists.
		use_item_count = Mathf.Min(use_item_count, val);
		if (LDBManager.Instance.GetTable<LdbItemShop>().IsShopTimeOk() && itemShopContents != null)
		{
			itemShopContents.SetActive(value: true);
		}
		SwitchableButton[] sw_buttons = base.gameObject.GetComponentsInChildren<SwitchableButton>();
		// Entry i is labelled i+1, so a selected index maps to a count of index+1.
		PullDown.CONTENTS_DATA[] array = new PullDown.CONTENTS_DATA[val];
		for (int i = 0; i < val; i++)
		{
			array[i] = default(PullDown.CONTENTS_DATA);
			array[i].contents_id = i;
			array[i].contents_name = $"{i + 1}";
		}
		GameObject gameObject = NGUITools.AddChild(dropdown_root, Resources.Load("Prefabs/UI_Parts/PullDownComponent") as GameObject);
		PullDown component = gameObject.GetComponent<PullDown>();
		// The first and third callbacks switch every SwitchableButton under the popup off and back
		// on; the second records the choice and refreshes the preview.
		component.Init(array, use_item_count - 1, 100, 9, delegate
		{
			for (int j = 0; j < sw_buttons.Length; j++)
			{
				if (sw_buttons[j] != null)
				{
					sw_buttons[j].isEnabled2 = false;
				}
			}
		}, delegate(int index)
		{
			use_item_count = index + 1;
			SetInfoText(label_info, tp_max, currentTp, recovery_bottle, use_item_count, num);
			do_save_use_item_count = true;
		}, delegate
		{
			for (int j = 0; j < sw_buttons.Length; j++)
			{
				if (sw_buttons[j] != null)
				{
					sw_buttons[j].isEnabled2 = true;
				}
			}
		}, delegate
		{
		}, true, true, true);
		SetInfoText(label_info, tp_max, currentTp, recovery_bottle, use_item_count, num);
		GetComponent<ResizePopup>().SizeToFit();
	}

	private void SetInfoText(UILabel _target_label, int _max_tp, int _current_tp, int _item_count, int _use_item_count, int _recover_tp_at_use_1_item)
	{
		string text;
		// Projected TP is shown in red above the maximum, and as a red 999 above 999.
		int num = _recover_tp_at_use_1_item * _use_item_count + _current_tp;
		if (num > 999)
		{
			text = $"[FF0000]{999:D}[-]";
		}
		else if (num > _max_tp)
		{
			text = $"[FF0000]{num:D}[-]";
		}
		else
		{
			text = $"{num:D}";
		}
		// With no bottles the preview is replaced by a shortage message.
		if (_item_count > 0)
		{
			_target_label.text = string.Format("所持数\u3000{0:D}\u3000→\u3000{1:D}\n\nTP回復しますか?（最大TP {5}）\nTP {2:D}/{3:D}\u3000→\u3000{4}/{3:D}", _item_count, _item_count - _use_item_count, _current_tp, _max_tp, text, 999);
		}
		else
		{
			_target_label.text = "アイテムが不足しています!";
		}
	}

	private void TouchYesButton()
	{
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		// Refuses when no bottles are owned, the count is not positive, or it exceeds the bottles
		// owned.
		if (table.Recovery_bottle <= 0 || 0 >= use_item_count || table.Recovery_bottle < use_item_count)
		{
			return;
		}
		// The callback is set before the request so that its completion reaches OnUpdateFinished.
		table.onRecoveryTpFinish = new LdbUser.OnRecoveryTpFinish(OnUpdateFinished);
		table.RecoveryTp(LdbUser.ItemId.RECOVERY_BOTTLE, use_item_count);
		ShowConnectingPopup();
		if (do_save_use_item_count)
		{
			table.SaveUseTpBottleCount(use_item_count);
		}
	}

	private void TouchItemShopButton()
	{
		ChangeSequence("ui_item_shop", false);
	}
}
