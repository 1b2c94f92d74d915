/*
 * Drives the friend event button. Awake caches the friend event table and a child button-color
 * component, and shows the lock mask until the release guide flag is set. Start runs a coroutine
 * that waits one frame, shows the pressed color and disables the collider, then polls until MyPage
 * has the friend event status. It then re-enables clicks, and if the event is open it restores the
 * default colors and sets the info label.
 */
using System.Collections;
using UnityEngine;

public class MyPageFriendEventWindow : MyPageWindow 
{
	public	UISprite	spr_represent_status		;
	public	UILabel		lbl_info	;

	[SerializeField]	BoxCollider	button_collider;

	LdbFriendEvent		ldb_friend_event;
	UIButtonColorInChildren	button_color;

	void Awake()
	{
		ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();

		button_color = this.gameObject.GetComponentInChildren<UIButtonColorInChildren> (true);

		LdbTutorial ldbT = LDBManager.Instance.GetTable<LdbTutorial>();
		if( ldbT.GetGuideFlag( LdbTutorial.GuideMode.FriendEventRelease ) == false ){
			SetLockMask (true);
		}
	}

	void Start()
	{
		StartCoroutine( Initialize() );
	}

	IEnumerator Initialize()
	{
		yield return null;

		if (null != this.button_color) {
			this.button_color.Pause (true);
            this.button_color.SetPressedColor();
		}
		this.button_collider.enabled = false;

		// This polls once a frame with no timeout, so the button stays unclickable until the flag
		// turns true.
		while (MyPage.hasFriendEventStatus == false) {
			yield return null;
		}

		this.button_collider.enabled = true;

		if(ldb_friend_event .IsOpen )
		{
			if (null != this.button_color) {
				this.button_color.Pause (false);
                this.button_color.SetDefaultColor();
			}

			SetMessage();
		}
	}

	protected override bool	IsReleased()
	{
		LdbTutorial ldbT = LDBManager.Instance.GetTable<LdbTutorial>();
		return ldbT.GetGuideFlag( LdbTutorial.GuideMode.FriendEventRelease ) ;
	}

	void SetMessage()
	{
		if( ldb_friend_event.IsOpen )
		{
			if ( ldb_friend_event.UserStatus != 0 ) {
				if (ldb_friend_event.EventStatus == 1) {
					if(ldb_friend_event.UserStatus == 1){
						this.lbl_info.text = "エントリー待機期間中";
					}else{
						this.lbl_info.text = "エントリー期間中";
					}
				} else {
					this.lbl_info.text = "試合期間中！";
				}
			}else{
				this.lbl_info.text = "エントリー受付中！";
			}
		}

		UI_PDP_Utils.SetUILabelWidth (this.lbl_info, 170.0f);
	}


}
