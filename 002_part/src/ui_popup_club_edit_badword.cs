/*
 * Warning popup that closes itself once closeTime seconds have passed, or earlier on back or
 * touch, and clears the parent screen's team name. Setting deltaTime to -1 stops the timer after
 * it fires.
 */
using UnityEngine;

public class ui_popup_club_edit_badword : SeqPopup
{
	public ui_club_edit_top clubEditTop; // 親オブジェクト
	public float closeTime; // close時間
	private float deltaTime;

	void Awake()
	{
		on_back_button = TouchScreen;
		on_press_hw_btn_se_id = -1; // ハードウェアボタンが押されても音を出さない
	}
	
	protected void Update()
	{
		base.Update();
		if (deltaTime >= 0.0f) {
			deltaTime += Time.deltaTime;
			if (deltaTime >= closeTime) {
				deltaTime = -1.0f;
				TouchScreen();
			}
		}
	}
	
	void TouchScreen()
	{
		if (IsClosing) {
			return;	
		}

		if (clubEditTop != null) {
			clubEditTop.ResetTeamname();
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		Close();
	}
}
