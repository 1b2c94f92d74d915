/*
 * Drives a player-list header: it shows the player count for the lounge, staff room or main list
 * chosen by display_type. It also shows one of two selection buttons, depending on whether
 * PlayerSorter reports its default setting. Awake clears is_header_ready and picks the button.
 * Init refreshes the setting, sets up the selection view, redraws both, then marks the header
 * ready.
 */
using UnityEngine;

public class UI_HPL_HeaderManager : MonoBehaviour {
	[SerializeField]
	private LdbMyPlayer.PLAYER_AT		display_type;
	public bool							isDefault = true;
	/// <summary>
	/// Cleared in Awake and set again only at the end of Init, so it tells whether Init has
	/// completed.
	/// </summary>
	public bool							is_header_ready = true;
	public PlayerSelectionViewController sel_view_ctrl;// 選手絞り込み用の別画面ロード用
	public UIButton						btn_selection;
	public UILabel						label_player_count;
	public GameObject					go_selecting_button;
	public GameObject					go_no_selecting_button;
	public GameObject					go_send_to_button;
	public GameObject					go_sell_button;
	
	void Awake () {
		is_header_ready = false;	
		this.isDefault = PlayerSorter.IsDefaultSetting ();

		if (!this.isDefault) {
			this.ShowSelectingButton (true);				
		} else {
			this.ShowSelectingButton (false);							
		}
	}
	
	public void Init (GameObject _message_receiver) {
		SetSelectionViewSetting ();
		
		if (!this.isDefault) {
			this.ShowSelectingButton (true);	
		}else{
			this.ShowSelectingButton (false);				
		}
		SetPlayerCount();

		// ヘッダが初期化終わったら
		this.is_header_ready = true;
	}
	
	// ロビーの選手数表示
	public void SetPlayerCount() {
		LdbMyPlayer	lMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbUser			lUser = LDBManager.Instance.GetTable<LdbUser>();
		int		count = 0;
		int		max = 0;
		int		premium = 0;

		// The staff room uses a fixed cap of 500 and no premium extra. Any value other than LOUNGE
		// and STAFF_ROOM falls back to the main list, and a null array counts as 0.
		switch(display_type){
		case LdbMyPlayer.PLAYER_AT.LOUNGE:

			if (null != lMyPlayer.LoungePlayers) { count = lMyPlayer.LoungePlayers.Length; }
			max = lUser.Lounge_player_max;
			premium = lUser.PremiumMemberLoungePlayerMax;
			break;
		case LdbMyPlayer.PLAYER_AT.STAFF_ROOM:
			if (null != lMyPlayer.StaffroomPlayers) { count = lMyPlayer.StaffroomPlayers.Length; }
			max = 500;
			premium = 0;
			break;
		default:
			if (null != lMyPlayer.Players) { count = lMyPlayer.Players.Length; }
			max = lUser.Player_max;
			premium = lUser.PremiumMemberPlayerMax;
			break;
		}

		if (null != this.label_player_count) {
			// For count 12, max 100 and premium 20 this gives 選手数 12/100 [FFFF00]＋20[-], with the
			// extra in yellow NGUI colour markup. With premium 0 that part is left out.
			this.label_player_count.text = "選手数 " + count.ToString ("D") + "/" + max.ToString ("D") 
				+ (0 < premium ? " [FFFF00]＋" + premium.ToString ("D") + "[-]" : string.Empty);
		}
		
	}

	// ボタンを有効・無効に切り替える
	public void ButtonsEnable (bool enable) {
		if (null != this.btn_selection) { this.btn_selection.isEnabled = enable; }
	}
	
	public void OtherButtonsEnable (bool enable) {
					
	}
	
	/// <summary>
	/// Exactly one of the two objects is active afterwards. True, used when the sorter is not at
	/// its default, shows go_selecting_button.
	/// </summary>
	public void ShowSelectingButton (bool _show) {
		if (_show) {
			this.go_selecting_button.SetActive (true);
			this.go_no_selecting_button.SetActive (false);
		}else{
			this.go_selecting_button.SetActive (false);
			this.go_no_selecting_button.SetActive (true);
		}
	}
	
	public void SetSelectionViewSetting () {
		// Refreshes isDefault before Init reads it, then initialises sel_view_ctrl and builds its
		// view, so sel_view_ctrl must be assigned.
		this.isDefault = PlayerSorter.IsDefaultSetting ();
		sel_view_ctrl.Init ();
		sel_view_ctrl.SetSelectionView ();
	}
}
