/*
 * Drives a row of child buttons in which child 0 is ALL and child i stands for stored status i-1,
 * kept by the UI_PSS_Setting_accessor base. On Awake the base loads the saved statuses, each
 * non-ALL button is drawn from its status, and ALL is shown as active only when no status is
 * selected. A click on a normal button advances its status. When that leaves nothing selected, the
 * row is reset to ALL; otherwise ALL is drawn as inactive.
 */
using UnityEngine;

public class UI_PSS_ButtonManager : UI_PSS_Setting_accessor
{
	private UI_PSS_ButtonController[] btn_ctrls;
	
	protected override void Awake()
	{
		base.Awake();

		// The child order found here fixes each button's index, so the ALL button must be the
		// first UI_PSS_ButtonController in the hierarchy.
		btn_ctrls = GetComponentsInChildren<UI_PSS_ButtonController>();

		//ALLボタンの枠が表示されるかチェック
		bool show = true;
		
		for (int i = 0; i < btn_ctrls.Length; i++)
		{			
			//ALLボタン以外を初期化
			if (i != 0)
			{
				// The button index is offset by one against the status array, because status 0
				// belongs to button 1.
				btn_ctrls[i].Init(kind, i, GetStatus(i - 1), this);

				//順番が選ばれてたらAllボタンの枠は表示しない
				if (GetStatus(i - 1) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
				{
					show = false;			
				}
			}

		}

		//ALLボタンを初期化
		btn_ctrls[0].AllButtonInit(kind, 0, this ,show);
	}

	public void OnClickButton(int _index)
	{
		if (_index > 0) 
		{
			ForwordStatus(_index - 1);//ステータスを更新したい
			btn_ctrls[_index].SettingButton(GetStatus(_index - 1));

			//押されたボタンがNOT_SELECT＆他のボタンが全部NOT_SELECTならALLに色をつける
			if (GetStatus(_index - 1) == LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT && !isOtherButtonOn(_index - 1)) 
			{
				//ALLは色付ある状態を表示
				btn_ctrls[0].SetAllButton(true);
				// Resets every status to NOT_SELECT and redraws the buttons, in addition to the
				// ALL redraw just above.
				SetDefault();
			}else {
				//ALLは色がついてない状態を表示
				btn_ctrls[0].SetAllButton(false);
			}
		}else {
			//他全てのボタンをNOT_SELECT状態にしてALLは枠をつける
			btn_ctrls[_index].SetAllButton(true);
			SetDefault();
		}
	}

	public void SetDefault()
	{		
		//ステージジャンルの時はALL押して挙動が違う
		if (kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1 || kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2)
		{
			//ALLを入れて全て回す
			for (int i=0; i < btn_ctrls.Length; i++)
			{
				//データをNOT_SELECTに
				SetStatus(i, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);	
				// In genre rows the status index equals the button index, so button 0 is reset
				// like the others.
				btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
			}
		}
		else {
			//ALLボタンの枠する
			btn_ctrls[0].SetAllButton(true);
			
			//ALL以外のボタンをNOT_SELECTに
			for (int i=1; i < btn_ctrls.Length; i++)
			{
				//データをNOT_SELECTに
				SetStatus(i-1, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);	
				btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
			}
		}
	}

	//他に状態が入っているボタンがあるかどうか
	public bool isOtherButtonOn(int _index)
	{
		// _index is a status index, that is the button index minus one. i runs over the button
		// count, and GetStatus returns NOT_SELECT for indexes past the status array.
		bool ret = false;
		for (int i = 0; i < btn_ctrls.Length; i++)
		{
			if(i != _index)
			{
				//他に色が付いてるボタンがあったらtrue
				if (GetStatus(i) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
				{
					ret = true;
					break;
				}
			}
		}
		return ret;
	}
}
