/*
 * Lets the user pick one of three settings and reports the choice through the callback given to
 * Init. Each choice button stores 0, 1 or 2, highlights its on/off pair and enables the decide
 * button, which Awake disables until then. Decide passes the stored value, while close or hardware
 * back passes -1.
 */
using UnityEngine;

public class ui_popup_option_prof_blows_setting : SeqPopup {

	private System.Action<int> on_close;
	[SerializeField] private GameObject go_decide_button;
	private UIButton[] decide_button = null;
	[SerializeField] private GameObject[] on_buttons;
	[SerializeField] private GameObject[] off_buttons;

	/// <summary>
	/// Stays -1 until a choice button is pressed, while the decide button is still disabled.
	/// </summary>
	private int brows_setting = -1;	// 選択された動画再生設定.

	private void Awake(){
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickClose;
		decide_button = go_decide_button.GetComponents<UIButton>();
		enableDecideButton(false);
	}

	private void OnFinishToBack(){
		Close();
	}

	// 閉じるボタン.
	private void OnClickClose(){
		if(on_close != null){
			on_close(-1);
		}
		OnFinishToBack();
	}

	// 決定ボタン.
	private void OnClickDecide(){
		if(on_close != null){
			on_close(brows_setting);
		}
		OnFinishToBack();
	}

	/// <summary>
	///		動画再生設定更新ボタン.
	///		※制限なしボタン.
	/// </summary>
	private void OnClickNoLimit(){
		brows_setting = 0;
		setButtonColor(brows_setting);
		enableDecideButton(true);
	}

	/// <summary>
	///		動画再生設定更新ボタン.
	///		※フレンドのみボタン.
	/// </summary>
	private void OnClickOnlyFriend(){
		brows_setting = 1;
		setButtonColor(brows_setting);
		enableDecideButton(true);
	}

	/// <summary>
	///		動画再生設定更新ボタン.
	///		※ブロウズ不可ボタン.
	/// </summary>
	private void OnClickNotBlowsable(){
		brows_setting = 2;
		setButtonColor(brows_setting);
		enableDecideButton(true);
	}

	/// <summary>
	///     初期データ格納.
	/// </summary>
	/// <param name="_current_setting">現在の設定</param>
	/// <param name="_on_close">閉じた時のコールバック</param>
	public void Init(int _current_setting, System.Action<int> _on_close){
		on_close = _on_close;
	}

	/// <summary>
	///		受け取った、ブロウズ、プロフィールの設定状態をもとに、
	///		ON OFF ボタンEnableを切り替えます.
	/// </summary>
	/// <param name="_current_selected_btn_index">ボタン状態格納</param>
	private void setButtonColor(int _current_selected_btn_index){
		// on_buttons and off_buttons are paired by index, so indexes 0 to 2 must line up with the
		// stored values, and off_buttons must be at least as long as on_buttons.
		for(int i=0; i < on_buttons.Length; i++){
			if(i == _current_selected_btn_index){
				on_buttons[i].SetActive(true);
				off_buttons[i].SetActive(false);
			}
			else{
				on_buttons[i].SetActive(false);
				off_buttons[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// 画面状態にあわせて、決定ボタンEnableを切り替えます.
	/// </summary>
	/// <param name="_enable">ボタン状態格納</param>
	private void enableDecideButton(bool _enable){
		for(int i=0; i < decide_button.Length; i++){
			// Every UIButton on the decide object except the last only has its colour updated; the
			// last one's isEnabled decides whether it can be pressed.
			if(i != decide_button.Length - 1){
				decide_button[i].UpdateColor(_enable, false);
			}
			else{
				decide_button[i].isEnabled = _enable;
			}
		}
	}
}
