/*
 * Manages a single-choice row of buttons whose statuses are handed in by the caller through Init
 * rather than loaded, using UI_PSS_Genre_Setting_accessor. Button i maps straight to status i. The
 * three-argument Init is for genre rows and greys out a button already chosen in the paired row.
 * The two-argument Init treats the last child as ALL. A click advances the clicked button and
 * clears every other one. In RARE rows a click also skips NOT_SELECT, and the last button resets
 * the row.
 */
using UnityEngine;

public class UI_PSS_Genre_ButtonManager : UI_PSS_Genre_Setting_accessor
{
	private UI_PSS_ButtonController[] btn_ctrls;
	
	public void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND kind, int[] _stats, int[] _other_stats)
	{
		// The base keeps a reference to _stats, so every status change made here writes into the
		// caller's array.
		base.Init(kind, _stats);

		btn_ctrls = GetComponentsInChildren<UI_PSS_ButtonController>();
		
		for (int i = 0; i < btn_ctrls.Length; i++)
		{			
			// There is no ALL button in this overload; every child, including the last, shows its
			// own status.
			btn_ctrls[i].Init(kind, i, GetStatus(i), this);
		
		}

		//ステージのみ ＆ 他のManager内で（ジャンル２とジャンル１の間で連携とって）いずれかのボタンが押下された状態の時に押下不可とする
		SetButtonGrayOut(kind,_other_stats);
	}

	public void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND kind, int[] _stats)
	{
		base.Init(kind, _stats);
		
		//ALLボタンの枠が表示されるかチェック
		bool show = true;
		
		btn_ctrls = GetComponentsInChildren<UI_PSS_ButtonController>();
		for (int i = 0; i < btn_ctrls.Length; i++)
		{			
			if (i < btn_ctrls.Length)
			{
				// The last child is first drawn with its own status (NOT_SELECT if past the array)
				// and then redrawn as ALL below.
				btn_ctrls[i].Init(kind, i,GetStatus(i), this);

				//順番が選ばれてたらAllボタンの枠は表示しない
				if (GetStatus(i) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
				{
					show = false;			
				}
			}
		}

		//ALLボタンを初期化
		btn_ctrls[(btn_ctrls.Length - 1)].AllButtonInit(kind, (btn_ctrls.Length - 1), this ,show);
	}

	public void OnClickButton(int _index)
	{
		if (kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE)
		{
			for (int i = 0; i < btn_ctrls.Length; i++)
			{			
				// A click on the last (ALL) button takes this branch on each pass of the loop, so
				// the reset runs once per button.
				if (_index == (btn_ctrls.Length - 1)) 
				{
					//ALLボタンが押されたら全てNOT_SELECTに戻す
					btn_ctrls[_index].SetAllButton(true);
					SetDefault();
				}
				else if(i == _index)
				{
					ForwordStatus(_index);//ステータスを更新したい

					//NOT_SELECTになったらもう一度進めてNOT_SELECTを飛ばす
					if (GetStatus(_index) == LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
					{
						// Skips the unselected state; e.g. with a count of 3, status 2 wraps to 0
						// and is advanced again to 1, so clicking a rarity button never clears it.
						ForwordStatus(_index);
					}
					btn_ctrls[_index].SettingButton(GetStatus(_index));

				}else{
					//データをNOT_SELECTに
					SetStatus(i, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);	
					btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
				}
			}
		}else {
			for (int i = 0; i < btn_ctrls.Length; i++)
			{			
				if(i == _index)
				{
					ForwordStatus(_index);//ステータスを更新したい
					btn_ctrls[_index].SettingButton(GetStatus(_index));
					
				}else{
					//データをNOT_SELECTに
					SetStatus(i, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);	
					// Clearing every other button keeps at most one button selected in the row.
					btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
				}
			}
		}
	}

	// ステージジャンルは他の段で選択しているものがあるかどうかをチェックし、該当するボタンを選択不可にする
	public void SetButtonGrayOut(LdbMyPlayer.E_PLAYER_SELECTION_KIND kind, int[] _other_stats)
	{
		// Both branches do the same thing: the first button whose index has a positive status in
		// the other row loses its BoxCollider input and is tinted 50% grey. Each such button needs
		// a BoxCollider in its hierarchy, and other_stats must not be longer than the button list.
		int[] other_stats = _other_stats;
		if(kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1){
			//二段目が選択されている
			for(int i = 0; i < other_stats.Length; i++){
				if(other_stats[i] > 0) {
					UIWidget[] UIWidgets = btn_ctrls[i].gameObject.GetComponentsInChildren<UIWidget>();
					btn_ctrls[i].gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
					foreach (UIWidget UIWidget in UIWidgets) {
						UIWidget.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
					}
					break;
				}
			}
		}else if(kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2){
			//一段目が選択されている
			for(int i = 0; i < other_stats.Length; i++){
				if(other_stats[i] > 0) {
					UIWidget[] UIWidgets = btn_ctrls[i].gameObject.GetComponentsInChildren<UIWidget>();
					btn_ctrls[i].gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
					foreach (UIWidget UIWidget in UIWidgets) {
						UIWidget.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
					}
					break;
				}
			}
		}

	}

	public void SetDefault()
	{

			for (int i = 0; i < btn_ctrls.Length; i++)
			{		
				// The last child is the ALL button; every other button gets its status cleared and
				// is redrawn.
				if (i == (btn_ctrls.Length - 1))
				{
					//ALLボタンの枠する
					btn_ctrls[i].SetAllButton(true);
					
				}else{
					//データをNOT_SELECTに
					SetStatus(i, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);	
					btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
				}
			}

	}
}
