/*
 * Yes/no confirmation popup for one select_players entry. Init puts the player's name into the
 * label's existing text, which it treats as a format string. The pressed button is reported from
 * OnDestroy once the popup has closed.
 */
using UnityEngine;

public class ui_popup_tutorial_team_select_confirm : SeqPopup
{
	public delegate void OnTouchYesButton(int selectIndex);

	public delegate void OnTouchNoButton();

	public ui_popup_tutorial_team_select_confirm.OnTouchYesButton onTouchYesButton;

	public ui_popup_tutorial_team_select_confirm.OnTouchNoButton onTouchNoButton;

	public UILabel messageLabel;

	private bool touchYesFlag;

	private bool touchNoFlag;

	private int selectIndex;

	public void Init(int index)
	{
		this.selectIndex = index;
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		int keyman_player_id = table.select_players[this.selectIndex].keyman_player_id;
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(keyman_player_id);
		if (playerMasterAsset != null)
		{
			// The label's current text is the template, and its {0} is replaced with the player's
			// name.
			this.messageLabel.text = string.Format(this.messageLabel.text, playerMasterAsset.name_l);
		}
	}

	private void OnDestroy()
	{
		base.OnDestroy();
		// At most one callback runs, and yes takes precedence; if neither button was pressed,
		// nothing is reported.
		if (this.touchYesFlag && this.onTouchYesButton != null)
		{
			this.onTouchYesButton(this.selectIndex);
		}
		else if (this.touchNoFlag && this.onTouchNoButton != null)
		{
			this.onTouchNoButton();
		}
	}

	private void TouchYesButton()
	{
		this.touchYesFlag = true;
		base.Close();
	}

	private void TouchNoButton()
	{
		this.touchNoFlag = true;
		base.Close();
	}
}
