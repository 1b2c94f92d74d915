/*
 * Lets the user pick a birth month and year from two scrollable pulldowns and shows the choice in
 * two labels. Start builds the month and year text lists and sets the selected indices from the
 * user table, falling back to index 0 and 1990. Tapping either field records which one is open in
 * ageNum, greys the other field, disables the footer and the listed buttons, and creates a
 * PulldownWindow scrolled to the current choice. When an item is picked, hidePulldownPanel stores
 * its index, updates the label and restores the screen; closePulldown, sent by ui_age_option_top,
 * only destroys the window and re-enables the two field buttons.
 */
using UnityEngine;

public class ui_age_verification_pulldown : MonoBehaviour {

	public UnityEngine.GameObject pulldownWindowPrefab;
	public UILabel []ageLabel;							//ageLabelの配列

	public UnityEngine.GameObject pulldownInput_Month;						//ドロップダウンボックスを非表示にすることで後ろの「ドロップダウンの上端」を表示する

	public UnityEngine.GameObject pulldownInput_Year;						//ドロップダウンボックスを非表示にすることで後ろの「ドロップダウンの上端」を表示する

	public SwitchableButton pulldownButton_Month;							//ドロップダウンボックスは選択肢を選択しないと消えないので、ドロップダウンボックスをクリックした時にドロップダウンボックスを閉じる。
	public SwitchableButton pulldownButton_Year;							//ドロップダウンボックスは選択肢を選択しないと消えないので、ドロップダウンボックスをクリックした時にドロップダウンボックスを閉じる。

	private UnityEngine.GameObject pulldownWindow;							//生成したドロップダウンボックスを生成・削除する時に使用する

	private string[] month_list;
	private string[] year_list;

	/// <summary>
	/// Slot 0 holds the month index (0 to 11) and slot 1 the year offset from 1900; both are
	/// positions in month_list and year_list, not calendar values.
	/// </summary>
	private int[] ageIdx;													//表示している誕生月と誕生年が格納された配列。

	/// <summary>
	/// Set to 0 while the month pulldown is open and 1 for the year; it picks which ageIdx slot,
	/// list and label hidePulldownPanel updates, so it must be set before showPulldownPanel runs.
	/// </summary>
	private int ageNum;														//ドロップダウンボックスを間引かれた方の配列で動作させる関数。選択した値がageIdxに返される。


    private LdbUser lu;

    // 季節イベント背景などを非表示にする
    public UIButton[] ui_buttons;
    public SwitchableButton[] sw_buttons;

	// Use this for initialization
	protected void Start ()																	//年月の配列を作る
	{

        lu = LDBManager.Instance.GetTable<LdbUser>();

		pulldownInput_Month.SetActive(true);									//年月pulldown用のボックスの大枠の初期化
		pulldownInput_Year.SetActive(true);										//年月pulldown用のボックスの大枠の初期化
		pulldownButton_Month.isEnabled 		= true;							//年月pulldownをリセットしておく
		pulldownButton_Year.isEnabled 		= true;							//年月pulldownをリセットしておく

		//年齢表示用の配列を作成し、0で初期化してあげる
		ageIdx = new int[2];													//年月が格納された配列を作る
		ageIdx[0]  = 0;															//年月が格納された配列の初期化
		// 90 is an index into year_list, which starts at 1900, so an unset year shows 1990.
		ageIdx[1]  = 90;														//年月が格納された配列の初期化


        //誕生月をageIdxに格納
        if (lu.Birth_month != 0)
        {
            // The stored month is 1-based and the list index 0-based, e.g. Birth_month 4 gives
            // index 3, the fourth label.
            ageIdx[0] = lu.Birth_month - 1;
        }

        //誕生年をageIdxに格納
        if (lu.Birth_year != 0)
        {
            // Example: Birth_year 1985 gives index 85.
            ageIdx[1] = lu.Birth_year - 1900;
        }

        //誕生月用の配列を作る。
        month_list = new string [12];
        for (int i = 0; i < month_list.Length; i += 1)
        {
            month_list[i] = ("" + (1 + i) + "月");
        }

        //誕生年用の配列を作る。
        year_list = new string[(System.DateTime.Today.Year) - 1899];//1900年から今年までの年号を表示させる
        for (int i = 0; i < year_list.Length; i += 1)
        {
            year_list[i] = ("" + (1900 + i) + "年");
        }

		//誕生年齢の表示設定
		ageLabel[0].text 		= month_list[ageIdx[0]];						//誕生月を表示させる
		ageLabel[1].text		= year_list[ageIdx[1]];							//誕生年を表示させる
	}

	private void TouchPulldownButtonMonth()										//誕生月選択した時の表示関数
	{

		if(SequenceManager.Instance.IsChanging()) return;

		ageNum = 0;																//同じ関数（showPulldownPanel）を使って違う数値を使いたいので、もしプルダウンを開く場合（ここではmonth）は0（ageIdcの添え字指定）にしておく
		showPulldownPanel();													//プルダウンを開く関数を呼ぶ。
	}
	private void TouchPulldownButtonYear()										//誕生年選択した時の表示関数
	{
		if(SequenceManager.Instance.IsChanging()) return;
		
		ageNum = 1;																//同じ関数を使って違う数値を使いたいので、もしプルダウンを開く場合（ここではyear）は1（ageIdcの添え字指定）にしておく
		showPulldownPanel();													//プルダウンを開く関数を呼ぶ。
	}

	// MARK:public

	public void showPulldownPanel()												//プルダウンを開く関数
	{
		//UIコンポーネントを無効化
		Singleton<Footer>.Instance.Disabled();

        // 季節イベント背景などを非表示にする
        if (ui_buttons != null)
        {
            // hidePulldownPanel switches these same buttons back on once an item is chosen.
            for (int i = 0; i < ui_buttons.Length; i ++)
            {
                if (ui_buttons[i] != null)
                {
                    ui_buttons[i].isEnabled = false;
                }
            }
        }
        if (sw_buttons != null)
        {
            for (int i = 0; i < sw_buttons.Length; i ++)
            {
                if (sw_buttons[i] != null)
                {
                    sw_buttons[i].isEnabled = false;
                }
            }
        }

        pulldownButton_Month.isEnabled = false;									//プルダウンを開いている時はプルダウンを閉じる為の関数以外は無効化しておく
		pulldownButton_Year.isEnabled = false;									//プルダウンを開いている時はプルダウンを閉じる為の関数以外は無効化しておく

		// The window is kept in pulldownWindow so that hidePulldownPanel or closePulldown can
		// destroy it later.
		pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);						//ドロップダウンボックスを生成

		try
		{
			////////////
			//誕生月の表示
			////////////
			if(ageNum == 0)
			{
				// Opening the month pulldown greys every sprite under the year label's parent, the
				// other field; hidePulldownPanel turns the same sprites back to white.
				UISprite[] uiSprite = ageLabel[1].transform.parent.GetComponentsInChildren<UISprite>();			    //誕生月や誕生年、下カーソルを生成する前にUIコンポーネントを一旦全て取得し、コントラストを下げ、
				foreach(UISprite uiSprite_ in uiSprite)
				{
					uiSprite_.color = Color.gray;
				}

				pulldownWindow.transform.parent = ageLabel[ageNum].transform.parent;								//boxのparentを関数呼び出した場所にしておく（boxをこの後くっつける為）

				//////////
				//下カーソルの下にpulldownWindowがくるようにする為に座標調整をする
				Vector3 moveVector = ageLabel[ageNum].transform.localPosition - (pulldownWindow.GetComponent<PulldownWindow>().transform.localPosition + pulldownWindow.GetComponent<PulldownWindow>().trContentsRoot.localPosition);//boxの位置を月の位置に移動させるのにかかるべき座標を作る。これが無かった場合は、一番上にボックスが表示される。
				// The window is reset to the parent's origin with z -1, so the offset passed to
				// Init alone decides where the list appears under the label.
				pulldownWindow.transform.localPosition = new Vector3(0, 0, -1);
				{
					//.yspacingmoveでスクロールビューの高さ調整を設定し、高さ調整をする
					PulldownWindow pulldownWindow_script 	= pulldownWindow.GetComponent<PulldownWindow>();
					float yspacingmove                  	= (ageLabel[ageNum].transform.parent.Find("Center").transform.localScale).y;// スクロールビューの高さ*1の値

					// Init receives the items, hidePulldownPanel as the callback for the chosen
					// index, the label offset lowered by a multiple of the field's Center scale,
					// and a width taken from that same scale plus 24.
					pulldownWindow_script.Init(month_list, hidePulldownPanel, new Vector3(moveVector.x, moveVector.y - yspacingmove * 2.85f, 0), 0, ageLabel[ageNum].transform.parent.Find("Center").transform.localScale.x+24.0f, false);
				}

				//最後に選択した値が見えるようにスクロールビューの位置を調整
				if (pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (month_list.Length) - pulldownWindow.GetComponent<PulldownWindow>().scroll_panel.clipRange.w
					<= pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (ageIdx[ageNum]))
				{
					pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition = new Vector3(
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.x,
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.y + pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (month_list.Length) - pulldownWindow.GetComponent<PulldownWindow>().scroll_panel.clipRange.w,//下カーソルがくっついている場合は一番下までスクロールさせる
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.z);
				}
				else
				{
					pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition = new Vector3(
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.x,
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.y + pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (ageIdx[ageNum]),
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.z);

				}
			}
			////////////
			//誕生年の表示
			////////////
			else if(ageNum == 1)
			{
				// The year branch mirrors the month branch with year_list, greying the month field
				// instead.
				UISprite[] uiSprite = ageLabel[0].transform.parent.GetComponentsInChildren<UISprite>();
				foreach(UISprite uiSprite_ in uiSprite)
				{
					uiSprite_.color = Color.gray;
				}

				pulldownWindow.transform.parent = ageLabel[ageNum].transform.parent;								//boxのparentを関数呼び出した場所にしておく（boxをこの後くっつける為）


				//////////
				//下カーソルの下にpulldownWindowがくるようにする為に座標調整をする
				Vector3 moveVector = ageLabel[ageNum].transform.localPosition - (pulldownWindow.GetComponent<PulldownWindow>().transform.localPosition + pulldownWindow.GetComponent<PulldownWindow>().trContentsRoot.localPosition);//boxの位置を月の位置に移動させるのにかかるべき座標を作る。これが無かった場合は、一番上にボックスが表示される。
				pulldownWindow.transform.localPosition = new Vector3(0, 0, -1);
				{
					//.yspacingmoveでスクロールビューの高さ調整を設定し、高さ調整をする
					PulldownWindow pulldownWindow_script 	= pulldownWindow.GetComponent<PulldownWindow>();
					float yspacingmove                  	= (ageLabel[ageNum].transform.parent.Find("Center").transform.localScale).y;// スクロールビューの高さ*1の値

					pulldownWindow_script.Init(year_list, hidePulldownPanel, new Vector3(moveVector.x, moveVector.y - yspacingmove * 2.85f, 0), 0, ageLabel[ageNum].transform.parent.Find("Center").transform.localScale.x+24.0f, false);
				}

				//最後に選択した値が見えるようにスクロールビューの位置を調整
				if (pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (year_list.Length) - pulldownWindow.GetComponent<PulldownWindow>().scroll_panel.clipRange.w
					<= pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (ageIdx[ageNum]))
				{
					pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition = new Vector3(
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.x,
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.y + pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (year_list.Length) - pulldownWindow.GetComponent<PulldownWindow>().scroll_panel.clipRange.w,
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.z);
				}
				else
				{
					pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition = new Vector3(
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.x,
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.y + pulldownWindow.GetComponent<PulldownWindow>().grid.GetComponent<UIGrid>().cellHeight * (ageIdx[ageNum]),
						pulldownWindow.GetComponent<PulldownWindow>().grid.transform.localPosition.z);

				}
			}
		}
		catch (UnityException)	// エラーが発生したら、ボックスを元の位置に表示しておく
		{
			// If any lookup above throws a UnityException, the window is reattached to this object
			// at its position with no offset and a fixed width of 300, so a window still appears.
			pulldownWindow.transform.position 	= transform.position +  new Vector3(0, 0, -1);						//boxを元の位置情報にしておく
			pulldownWindow.transform.parent 	= this.transform;													//boxをUIPanelにくっつけておく
			pulldownWindow.GetComponent<PulldownWindow>().Init(month_list, hidePulldownPanel, Vector3.zero, 0, 300.0f, false);	//処理を初期化

		}

	}


	//////////////////////////////////////////////////
	// 今回はボックスを消すのと、ageIdcに選択したID(state)を格納することしか
	// 行っていないので、このデータを使って何かをしたい場合は、状態に応じて処理を変える
	// ことをお勧めする。
	// (例：IDが99番の場合は何かをしない、0値以下の時は借りているコンポーネントから
	// 初期値を持ってくる等）
	//////////////
	public void hidePulldownPanel(int state)								//ドロップダウンボックスを閉じる関数
	{
		//誕生月or誕生年で、下カーソルの色を元に戻しておく
		if(ageNum == 0)
		{
			UISprite[] uiSprite = ageLabel[1].transform.parent.GetComponentsInChildren<UISprite>();							//一度下カーソルを消す処理となったので、元に戻す
			foreach(UISprite uiSprite_ in uiSprite)
			{
				uiSprite_.color = Color.white;
			}
		}

		else if(ageNum == 1)
		{
			UISprite[] uiSprite = ageLabel[0].transform.parent.GetComponentsInChildren<UISprite>();							//一度下カーソルを消す処理となったので、元に戻す
			foreach(UISprite uiSprite_ in uiSprite)
			{
				uiSprite_.color = Color.white;
			}
		}


		//UIコンポーネントを再度有効化
		Singleton<Footer>.Instance.Enabled();

        // 季節イベント背景などを有効化
        if (ui_buttons != null)
        {
            // Restores the footer and the same button arrays that showPulldownPanel disabled.
            for (int i = 0; i < ui_buttons.Length; i ++)
            {
                if (ui_buttons[i] != null)
                {
                    ui_buttons[i].isEnabled = true;
                }
            }
        }
        if (sw_buttons != null)
        {
            for (int i = 0; i < sw_buttons.Length; i ++)
            {
                if (sw_buttons[i] != null)
                {
                    sw_buttons[i].isEnabled = true;
                }
            }
        }


		// The index comes straight from the list that was passed to Init, so the label update
		// below reads the same list back, e.g. state 3 from the month list shows the fourth month.
		ageIdx[ageNum] = state;																	//lastIdxに選択された値がstateに入って戻ってくるので保存しておく

		//誕生月or誕生年で、lastIdxに格納した値を変える
		if(ageNum == 0)
		{
			ageLabel[ageNum].text = month_list[ageIdx[ageNum]];									//lastIdxに選択された値を表示させるためにgetting_textに代入
		}
		else if(ageNum == 1)
		{
			ageLabel[ageNum].text = year_list[ageIdx[ageNum]];									//lastIdxに選択された値を表示させるためにgetting_textに代入
		}


		// closePulldown checks pulldownWindow for null before destroying it.
		UnityEngine.Object.Destroy(pulldownWindow);												//ウインドウを閉じる

		//プルダウンを開いている時に邪魔になっていたプルダウンを閉じる為の関数を、
		//プルダウンを開く場合には実行させないようにする為に処理を戻す。

		pulldownButton_Month.isEnabled = true;
		pulldownButton_Year.isEnabled = true;
	}

	//////////////////////////////////////////////////////
	// 「ドロップダウンの上端」をタップした場合に実行させたい関数
	// 現状はドロップダウンを閉じる為だけの役割だが、よく使うので追加しておいています。
	//////////////
	private void closePulldown()
	{
		//プルダウンを閉じる
		pulldownButton_Month.isEnabled = true;
		pulldownButton_Year.isEnabled = true;

		// Reached through SendMessage from ui_age_option_top's back and confirm buttons; it leaves
		// ageIdx and the labels untouched, so an open pulldown closes without a selection.
		if (pulldownWindow != null)												//pulldownWindowが表示されている時
		{
			UnityEngine.Object.Destroy(pulldownWindow);							//ウインドウを閉じる
		}

	}
}//class_End
