/*
 * Fills one banner row of the rental bonus list from the rental history record given to
 * Initialize, writing labels, emblem, player icon and star icon into children found by name under
 * the banner. The partner's friend status, looked up by user id in the local friend table, decides
 * three things: which button prefab from buttons is instantiated under "Button", the friend point
 * text colour, and whether TouchBanner passes the touch on to PlayerRentalBonus. Initialize runs
 * SetUserId first because SetButton and SetFP look the status up by userId. SetButton also fills
 * the status field that TouchBanner reads later.
 */
using UnityEngine;

public class PlayerRentalBonusBanner : Banner
{

    // ボタンゲームオブジェクト.
	GameObject buttonObject = null;

    // ボタンの種類定義.
	const int ACCEPT      = 0;	// OKボタン     .
	/// <summary>
	/// ACCEPT and APPLICATION index the two-slot buttons array set in the inspector: slot 0 is used
	/// only for WaitResponse, and slot 1 for Dissolve, Cancel and No.
	/// </summary>
	const int APPLICATION = 1;	// 申請ボタン   .

    // レンタル履歴データ.
    LdbRentalList.RentalHistory rentalHistory;

    // ユーザID
    int userId;

    // ステータス
    LdbFriend.FriendStatus status;

    // ボタンゲームオブジェクトの配列.
    public GameObject[] buttons = new GameObject[2];


	/// <summary>
	/// information must be a LdbRentalList.RentalHistory or the cast fails. SetStarIcon runs after
	/// SetTeamName because it shifts the name label that SetTeamName filled, and the closing check
	/// sees buttonObject only because SetButton ran before it.
	/// </summary>
	protected override void Initialize(object information) {

		// レンタル履歴データを取得.
        rentalHistory = (LdbRentalList.RentalHistory)information;

		// ボタンを押されたときに送る先を設定（コールバック）.
		GetComponent<UIButtonMessage>().target = null;

		// 相手先ユーザIDを設定. 
		SetUserId();

		// 相手チーム名を設定.
		SetTeamName();
		
		// ボタンを設定.
		SetButton();
		
		// エンブレムを設定.
		SetEmblem();
		
        // 選手アイコンを設定.
        SetPlayerIcon();

		// レベルを設定.
		SetLevel();
		
		// リーグを設定.
		SetLeague();

		// フレンドポイントを設定.
		SetFP();
		
		// BAN済アイコンを設定.
		SetBanIcon();

		// スターアイコンを設定.
		SetStarIcon();

        // ボタンが存在しなかったら.
		if (buttonObject == null) {
			
			// 「押したら色が変わる」機能をオフにする.
			GetComponent<UIButtonColorInChildren>().enabled = false;
		}

	}



	// 相手先ユーザIDを設定
	void SetUserId() {
		
		// 相手先ユーザIDを設定. 
		userId = rentalHistory.user_id;

    }
	
    // チーム名を設定.
    void SetTeamName() {

		// 相手先チーム名を設定. 
		string name = rentalHistory.user_name;

		// DOM操作.
		UILabel command_team_name =	transform.Find ("Name").GetComponent<UILabel>();

		// チーム名にくっつける.
		command_team_name.text = name;

	}
	
	// ボタンを設定.
	void SetButton() {
		
		// ボタンの親ゲームオブジェクトを取得.
		GameObject parent = transform.Find ("Button").gameObject;

		// ボタンを一時保管するゲームオブジェクトをつくる.
		GameObject button = null;

		// フレンドのステータスを取得
		status = GetStatus(userId);

		// 申請されてきているなら.
		if(status == LdbFriend.FriendStatus.Require) {

		} else

		// 申請済なら.
		if(status == LdbFriend.FriendStatus.WaitResponse) {

			// ボタンを取得.
			button = buttons[ACCEPT];

			// スプライトを変更.
			UISprite spr = transform.Find ("BackGround").GetComponent<UISprite>();
			// Only the WaitResponse case swaps the banner's background sprite; every other status
			// keeps the prefab's background.
			spr.spriteName = "common_banner_base_gr";
		} else

		// すでにフレンドなら.
		if(status == LdbFriend.FriendStatus.Friend) {

		} else

		// 申請が拒否されていたら.
		if (status == LdbFriend.FriendStatus.Reject) {

		} else

		// フレンドだったけど解除されていたら.
		if(status == LdbFriend.FriendStatus.Dissolve) {

			// ボタンを取得.
			button = buttons[APPLICATION];
		} else

		// フレンドだったけど解除申請が受理されていたら.
		if(status == LdbFriend.FriendStatus.Cancel) {

			// ボタンを取得.
			button = buttons[APPLICATION];
		} else

		// フレンド申請したことがなかったら.
		if(status == LdbFriend.FriendStatus.No) {

			// ボタンを取得.
			button = buttons[APPLICATION];
		}
		
		// ボタンをつくらない状態だったら.
		if (button == null) {
			
			// 処理を終える.
			return;
		}

		// ボタン取得.
		buttonObject = (GameObject)Instantiate(button, Vector3.zero, Quaternion.identity);
		
		// ボタンに親子付け.
		buttonObject.transform.parent = parent.transform;

		// 大きさをセット.
		buttonObject.transform.localScale = Vector3.one;
		
		// 座標をセット.
		buttonObject.transform.localPosition = Vector3.zero;

		// ボタンのクリック情報取得.
		UIButtonMessage bm = buttonObject.GetComponent<UIButtonMessage>();

		// クリック先を設定.
		bm.target = this.gameObject;

		// コリジョン情報取得.
		BoxCollider col = bm.GetComponent<BoxCollider>();

		// ボタンのコリジョンをオフにする.
		col.enabled = false;

		// 申請されているなら.
		if(status == LdbFriend.FriendStatus.WaitResponse) {
			// For WaitResponse and No the button gets an empty function name, so with its collider
			// already off the button itself calls nothing; Dissolve and Cancel keep the prefab's
			// function name, which is aimed at this banner.
			bm.functionName = string.Empty;
		}

		// 申請されていないなら.
		if(status == LdbFriend.FriendStatus.No) {
			
			// クリック後になにもしない.
			bm.functionName = string.Empty;
		}

	}



	// エンブレムを設定.
	void SetEmblem() {
		
		// エンブレムのインデックスを取得.
		int index = rentalHistory.emblem;

		// アイコンオブジェクトを取得.
		GameObject icon = transform.Find ("Icons").Find("Emblem").gameObject;
        // The emblem child receives the index through SendMessage, so it needs a component with a
        // SetEmblemId(int) method, or Unity logs that the message had no receiver.
        icon.SendMessage("SetEmblemId", (int)index);

	}

	// 選手アイコンを設定.
	void SetPlayerIcon() {
        // 選手IDを取得.
        int id = rentalHistory.player_id;

        // 選手アイコン設定スクリプトを取得.
        PlayerIconSettings icon = transform.Find("Icons").Find ("Player").Find ("PlayerIconSettings").GetComponent<PlayerIconSettings>();
	
		// 選手IDをアイコン設定スクリプトに渡す.
		icon.player_id = id;

		// マスタIDを遣っているよ.
		icon.is_master_id = true;

	}


	// レベルを設定.
	void SetLevel() {

		// レベルを取得.
		int level = rentalHistory.level;
		
		// DOM操作.
		UILabel command_lv =
			transform.Find ("Information").Find("Lv").GetComponent<UILabel>();
		
		// レベルの値にくっつける.
		command_lv.text = "Lv. " + level;

	}
	
	// リーグを設定.
	void SetLeague() {

		// リーグを取得.
		int league = rentalHistory.league_class;
		
		// DOM操作.
		UILabel command_rl =
			transform.Find ("Information").Find("League").GetComponent<UILabel>();
		
		// リーク値にくっつける.
		command_rl.text = league + "リーグ";

	}

	// フレンドポイントを設定.
	void SetFP() {

		// フレンドポイントを取得.
		int fp = rentalHistory.get_friend_point;

		// フレンドならtrue
		bool isFriend = GetStatus(userId) == LdbFriend.FriendStatus.Friend;

		// DOM操作.
		UILabel command_fp =
		transform.Find ("Information").Find("FP").GetComponent<UILabel>();
		
		// フレンドポイントの値にくっつける.
		if(isFriend) {

			// フレンドならフレンド.
			command_fp.text = "フレンド " + fp + "P GET!!";

			// 赤に変更.
			command_fp.color = Color.red;
		}
		else {
			// フレンドポイントの値にくっつける.
			command_fp.text = fp + "P GET!!";

			// 文字の色.
			command_fp.color = new Color(0.0f, 0.333333f, 1.0f);
		}

	}

	// BAN済アイコンを設定.
	void SetBanIcon() {
	}


	// スターアイコンを設定 .
	void SetStarIcon()
	{
		// 星の数が 0 なら処理を終える.
		if (0 >= rentalHistory.star_num)
			return ;

		// チーム名のDOM.
		UILabel teamName = transform.Find ("Name").GetComponent<UILabel>();

		// スターアイコンのDOM.
		GameObject starIcon = transform.Find ("Icons").Find("StarIcon").gameObject;

		// スターアイコンのパスを受け取る.
		string spriteName = UI_get_comm_datas.GetStarIconSprName(rentalHistory.star_num, true) ;

        // 空ではなかったら.
        if (!string.IsNullOrEmpty(spriteName))
		{
			// The sprite is sized to its texture before being shown. The name label is moved 45
			// units right only when a sprite name came back, so a banner with star_num of 0 or
			// less, or with an empty sprite name, keeps its original layout.
			UISprite sprite = starIcon.GetComponent<UISprite>();
			sprite.spriteName = spriteName ;
			sprite.MakePixelPerfect () ;

			// スターアイコンを表示する.
			starIcon.SetActive (true);

			// チーム名の座標を右にズラす.
			teamName.gameObject.transform.localPosition += new Vector3(45f, 0, 0);
		}
	}	

	// バナーが押されたとき.
	protected override void TouchBanner() {
		
		// フレンドなら.
		if(status == LdbFriend.FriendStatus.Friend) {

			// クリックを禁止にして処理を終える.
			return;
		}

		// 申請が来ていたら.
		if(status == LdbFriend.FriendStatus.Require) {

			// クリックを禁止にして処理を終える.
			return;
		}

        // PlayerRentalBonusのTouchBannerを呼ぶ.
        targetObject.GetComponent<PlayerRentalBonus>().TouchBanner(userId, status);
	}


	/// <summary>
	/// Scans the friend table in order and returns the status of the first entry whose user_id
	/// equals id, or No when none matches. SetButton and SetFP each call it, so one banner scans
	/// the table twice.
	/// </summary>
	private LdbFriend.FriendStatus GetStatus(int id) {
		
		// DBからフレンド申請状況を示すデータを取得.
		LdbFriend.Friend[] friends = LDBManager.Instance.GetTable<LdbFriend>().friend;
	
		int length = friends.Length;
		for(int i = 0; i < length; i++) {
			
			int friendId = friends[i].user_id;
			
			// Friend.user_id と id(自分が見てるやつ)が同じなら.
			if(friendId == id) {
				
				// ステータスを返す.
				return friends[i].status;
			}
		}
		
		// 見つからなかったら「No」を返す.
		return LdbFriend.FriendStatus.No;
		
	}
}
