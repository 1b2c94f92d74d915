/*
 * Shows a popup that clears the UILabel handed to Init and closes itself, either when the back
 * button fires or once closeTime seconds have passed; Init must run before either path, since both
 * write to that label.
 */
using UnityEngine;

/// <summary>
/// ブワワード検索結果表示
/// </summary>
public class ui_popup_eventname_badword : SeqPopup 
{
	private UILabel eventNameInput;

	/// <summary>  
	/// 画面をタップして閉じるまでの時間（sec）.  
	/// </summary>  
	[SerializeField]  
	private float closeTime = 0f;

	/// <summary>  
	/// 無効なタッチを検知するための経過時間のカウンタ  
	/// </summary>  
	private float deltaTime = 0f;

	void Awake()
	{
		// ポップアップが閉じるときのコールバック登録
		this.on_back_button = this.TouchScreen;
		this.on_press_hw_btn_se_id = -1;
	}

	public void Init( UILabel nameInput )
	{
		this.eventNameInput = nameInput;
	}

	protected new void Update()
	{
		base.Update();

		// A negative deltaTime marks that the timed close already fired, so counting stops.
		if( this.deltaTime >= 0.0f )
		{
			this.deltaTime += Time.deltaTime;
			if( this.deltaTime >= this.closeTime )
			{
				// 経過時間をマイナスリセット
				this.deltaTime = -1.0f;
				this.TouchScreen();
			}
		}
	}

	/// <summary>
	/// ポップアップを閉じる処理
	/// </summary>  
	private void TouchScreen()
	{
		if ( this.IsClosing ) return;
		this.eventNameInput.text = string.Empty;
		
		SoundManager.Instance.PlaySE( SoundManager.SeId.Cancel );
		this.Close();
	}
}
