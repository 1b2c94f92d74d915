/*
 * A popup that offers to share a gacha result. The caller must call Init after opening it. Init
 * looks up the player's name and rarity, fills the reward name into the message, and disables the
 * button of each service that is not logged in. Each service button opens ui_popup_posting through
 * InitGacha, passes on the finish and cancel callbacks, and then closes this popup.
 */
using UnityEngine;

public class ui_popup_sns_share : SeqPopup
{
	public delegate void OnFinishPosting();
	public OnFinishPosting onFinished;
	public OnFinishPosting onCanceled;
	
	public UILabel messageLabel;
	public UIButton button_tw;
	public UIButton button_fb;
	
	private ui_popup_posting.OnTouchButton on_finish;
	private ui_popup_posting.OnTouchButton on_cancel;
	/// <summary>
	/// If Init finds no master asset, the post falls back to an empty name and rarity 1.
	/// </summary>
	private int player_mst_id = -1;
	private string player_name = string.Empty;
	private int player_rarity = 1;
	
	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
	}
	
	// NOTE: 初期化のタイミングを明示的に外から
	public void Init(int _player_mst_id, ui_popup_posting.OnTouchButton _on_finish, ui_popup_posting.OnTouchButton _on_cancel)
	{
		player_mst_id = _player_mst_id;
		on_finish = _on_finish;
		on_cancel = _on_cancel;
		
		PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(player_mst_id);
		if (null != asset) {
			player_name = asset.name_l;
			player_rarity = UI_PDP_Utils.GetPlayerRarity(player_mst_id);
		}
		
		LdbReward ldb = LDBManager.Instance.GetTable<LdbReward>();
		// messageLabel.text is itself the format string, so a second Init finds its placeholder
		// already replaced.
		messageLabel.text = string.Format(messageLabel.text, ldb.sns_post_rewards[5].present_name);		

		if (!FbManager.Instance.isLoggedIn() && null != button_fb) {
			
			button_fb.isEnabled = false;
			// The collider is turned off as well as the button, so the disabled button receives no
			// touch.
			button_fb.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		if (!TwManager.Instance.isLoggedIn() && null != button_tw) {
			
			button_tw.isEnabled = false;
			button_tw.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	void OnFinishToBack()
	{
		Close ();
	}
	
	void TouchFbButton()
	{
		GameObject obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_posting", new Vector3(0, 0, -10), this);
		// The posting popup receives the finish and cancel callbacks given to Init, not this
		// popup's own.
		if (null != obj) {
			
			obj.GetComponent<ui_popup_posting>().InitGacha(ui_popup_posting.SnsType.Facebook, player_name, player_rarity);
			obj.GetComponent<ui_popup_posting>().onPostingFinished = on_finish;
			obj.GetComponent<ui_popup_posting>().onPostingCanceled = on_cancel;
		}
		
		// This popup closes even if the posting popup failed to open.
		OnFinishToBack();
	}
	
	void TouchTwButton()
	{
		GameObject obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_posting", new Vector3(0, 0, -10), this);
		if (null != obj) {
			
			obj.GetComponent<ui_popup_posting>().InitGacha(ui_popup_posting.SnsType.Twitter, player_name, player_rarity);
			obj.GetComponent<ui_popup_posting>().onPostingFinished = on_finish;
			obj.GetComponent<ui_popup_posting>().onPostingCanceled = on_cancel;
		}
		
		OnFinishToBack();
	}
	
	void TouchCancellButton()
	{
		OnFinishToBack();
	}
}
