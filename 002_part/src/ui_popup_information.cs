/*
 * Builds a scrolling information popup. Each entry's content string is split into text pieces and
 * img banner tags. The entry's banners are downloaded and awaited, and then caption, banner, text,
 * SNS and spacer rows are stacked downward under scrollRoot using a shared running offset. One
 * Init shows a list of entries filtered by pickup period, optionally after refreshing the table
 * from the server; the other shows a single entry. A banner tap opens a url, changes sequence
 * through a jump target, or shows a notice for some jump ids, but first waits for the my-page
 * login step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class ui_popup_information : OneButtonPopup
{
	public UISprite headerTextSprite;
	public UISprite headerLineL;
	public UISprite headerLineC;
	public UISprite headerLineR;

	public GameObject scrollRoot;
	public GameObject captionPrefab;
	public GameObject textPrefab;
	public GameObject bannerPrefab;
	public GameObject snsPrefab;
	public GameObject spacePrefab;
	public float spaceBetweenContents = 0f;
	public float spaceBetweenInformation = 0f;
	/// <summary>
	/// Running height of everything already placed; each new row goes at y = -offsetY and then adds
	/// its own height.
	/// </summary>
	float offsetY = 0f;
	bool skipTitle = false;
	/// <summary>
	/// When set, a banner tap acts only through the jump id 12 url case and otherwise does nothing.
	/// </summary>
	bool only_openurl_when_banner_tapped = false;

	/// <summary>
	/// One piece of an entry: banner fields are filled for Banner pieces, and text only for Text
	/// pieces.
	/// </summary>
	public struct InfoContents {
		public enum Type
		{
			Banner,
			Text,
		}

		public Type type;
		public int bannerId;
		public int jumpId;
		public int link_param_1;
		public int link_param_2;
		public string url;
		public string text;
	}

	ArrayList informationList = new ArrayList();

	/// <summary>
	/// By default it refreshes from the server and shows the table's whole list; a non-null
	/// info_list replaces the table list.
	/// </summary>
	public void Init(bool update=true, ArrayList info_list = null, bool _only_openurl_when_banner_tapped = false)
	{
		only_openurl_when_banner_tapped = _only_openurl_when_banner_tapped;

		StartCoroutine(_initInfoArray(update, info_list));
	}

	IEnumerator _initInfoArray(bool update, ArrayList info_list = null)
	{
		// Nothing is fetched or built until is_opened becomes true.
		while (!is_opened){
			yield return null;
		}

		// The information command runs to completion first, so the table read below holds the
		// refreshed list.
		if (update){
			NwCmdInformation nw = NetworkManager.Instance.GetCmd<NwCmdInformation>();
			nw.ExecCmd();

			while (!nw.IsFinished()){
				yield return null;
			}
		}

		if (info_list != null){
			informationList = info_list;
		}
		else{
		LdbInformation ldbInfoTable = LDBManager.Instance.GetTable<LdbInformation>();
		informationList = ldbInfoTable.Info_array;
		}

		// Each element is cast to LdbInformation.Information, so the list must hold only that
		// type.
		foreach (LdbInformation.Information info in informationList){

			if (!IsTimeOk(info)) continue; //ピックアップ期間・情報枠

			List<InfoContents> contentsList = ParseContents(info);

			List<int> bannerIdList = new List<int>();
			foreach (InfoContents c in contentsList){
				if (c.type == InfoContents.Type.Banner && c.bannerId != -1){
					bannerIdList.Add(c.bannerId);
				}
			}

			// All of one entry's banners are downloaded and awaited before its rows are built, so
			// entries load one after another.
			if (bannerIdList.Count > 0){
				BannerManager.Instance.StartDownload(bannerIdList.ToArray());

				while (BannerManager.Instance.isLoading()){
					yield return null;
				}
			}

			CreateTitle(info);
			foreach (InfoContents c in contentsList){
				switch (c.type){
				case InfoContents.Type.Banner:
					CreateBanner(info, c);
					break;
				case InfoContents.Type.Text:
					CreateText(info, c.text);
					break;
				}
			}

			// Unlike _init, every entry here ends with a spaceBetweenInformation gap.
			CreateSns(info);
            CreateSpace(info, spaceBetweenInformation);
		}
	}

	public void Init(LdbInformation.Information info)
	{
		// Started by name, which Unity lets StopCoroutine stop by the same name. It shows one
		// entry without the pickup-period check or a trailing gap.
		StartCoroutine("_init",info);
	}

	IEnumerator _init(LdbInformation.Information info)
	{
		while (!is_opened){
			yield return null;
		}

		List<InfoContents> contentsList = ParseContents(info);

		List<int> bannerIdList = new List<int>();
		foreach (InfoContents c in contentsList){
			if (c.type == InfoContents.Type.Banner && c.bannerId != -1){
				bannerIdList.Add(c.bannerId);
			}
		}

		if (bannerIdList.Count > 0){
			BannerManager.Instance.StartDownload(bannerIdList.ToArray());

			while (BannerManager.Instance.isLoading()){
				yield return null;
			}
		}

		CreateTitle(info);
		foreach (InfoContents c in contentsList){
			switch (c.type){
			case InfoContents.Type.Banner:
				CreateBanner(info, c);
				break;
			case InfoContents.Type.Text:
				CreateText(info, c.text);
				break;
			}
		}

		CreateSns(info);
	}

	void CreateTitle(LdbInformation.Information info)
	{
		if (skipTitle)
			return;

		// Layout example: with offsetY 0, a caption of height 40 and spaceBetweenContents 10, the
		// caption sits at y 0, the gap at -40 and the next row at -50.
		GameObject infoGo = NGUITools.AddChild(scrollRoot, captionPrefab);
		InfoObject infoObj = infoGo.GetComponent<InfoObject_Caption>();
		infoObj.Init(gameObject, info);

		var pos = infoGo.transform.localPosition;
		pos.y = -offsetY;
		infoGo.transform.localPosition = pos;

		offsetY += infoObj.height;

		CreateSpace(info, spaceBetweenContents);
	}

	void CreateBanner(LdbInformation.Information info, InfoContents c)
	{
		// No row is made for banner id -1, which ParseContents gives to tags without banner_id;
		// the download list leaves -1 out as well.
		if (c.bannerId == -1)
			return;

		GameObject infoGo = NGUITools.AddChild(scrollRoot, bannerPrefab);
		InfoObject_Banner infoObj = infoGo.GetComponent<InfoObject_Banner>();
		infoObj.Init(gameObject, info, c);

		var pos = infoGo.transform.localPosition;
		pos.y = -offsetY;
		infoGo.transform.localPosition = pos;

		offsetY += infoObj.height;

		CreateSpace(info, spaceBetweenContents);
	}

	void CreateText(LdbInformation.Information info, string text)
	{
		GameObject infoGo = NGUITools.AddChild(scrollRoot, textPrefab);
		InfoObject_Text infoObj = infoGo.GetComponent<InfoObject_Text>();
		infoObj.Init(gameObject, info, text);

		var pos = infoGo.transform.localPosition;
		pos.y = -offsetY;
		infoGo.transform.localPosition = pos;

		offsetY += infoObj.height;

		CreateSpace(info, spaceBetweenContents);
	}

	void CreateSns(LdbInformation.Information info)
	{
		// Only entries flagged is_sns get a share row.
		if (!info.is_sns)
			return;

		GameObject infoGo = NGUITools.AddChild(scrollRoot, snsPrefab);
		InfoObject infoObj = infoGo.GetComponent<InfoObject_SNS>();
		infoObj.Init(gameObject, info);

		var pos = infoGo.transform.localPosition;
		pos.y = -offsetY;
		infoGo.transform.localPosition = pos;

		offsetY += infoObj.height;

		CreateSpace(info, spaceBetweenContents);
	}

	void CreateSpace(LdbInformation.Information info, float space)
	{
		// Zero or negative spacing adds no row and leaves offsetY unchanged.
		if (space <= 0f) return;

		GameObject infoGo = NGUITools.AddChild(scrollRoot, spacePrefab);
		InfoObject_Space infoObj = infoGo.GetComponent<InfoObject_Space>();
		infoObj.Init(gameObject, info);
		// Resizes the collider to space tall, with its centre half that distance below the row's
		// origin.
		infoObj.CalculateBounds(space);

		var pos = infoGo.transform.localPosition;
		pos.y = -offsetY;
		infoGo.transform.localPosition = pos;

		offsetY += infoObj.height;
	}

	public void TouchBannerButton(InfoContents c)
	{
		// Taps are ignored once the popup has started closing.
		if(IsClosing)
			return;

		StartCoroutine(_check_change_sequence( c ));
	}

	IEnumerator _check_change_sequence( InfoContents c )
	{
		// Jump id 12 with a url is checked before the url-only flag, so it opens the url in either
		// mode.
		if(c.jumpId == 12 && !string.IsNullOrEmpty(c.url))
		{
			Application.OpenURL(c.url);
			yield break;
		}

		if( only_openurl_when_banner_tapped )
		{
			yield break;
		}

		// Shows a connecting popup until the my-page login step finishes, then closes it.
		if( !SequenceManager.Instance.seq_login.is_finish_mypage )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, transform.localPosition.z - 10f), this);
			while( !SequenceManager.Instance.seq_login.is_finish_mypage )
			{
				yield return null;
			}
			popup.GetComponent<SeqPopup>().Close();
		}

		// A non-empty target from MyPageBannerJumpTargets takes precedence; the id checks below
		// run only when it gives none.
		string jump_sequence = MyPageBannerJumpTargets.GetJumpTarget( c.jumpId, c.link_param_1, c.link_param_2 );

		if( !string.IsNullOrEmpty( jump_sequence ) )
		{
			SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
			StartCoroutine("_wait_network", jump_sequence );
		}
		else if( c.jumpId == 17 )
		{
			// Jump 17 shows one message if the competition guide flag is not set and another if
			// that event is finished; otherwise it does nothing.
			LdbTutorial tu_c = LDBManager.Instance.GetTable<LdbTutorial>();
			if( !tu_c.GetGuideFlag( LdbTutorial.GuideMode.CompetitionRelease ) )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
				popup.GetComponent<ui_popup_message>().message.text = "クラブレベルを１０にして対抗戦を解禁せよ！";
				popup.GetComponent<ui_popup_message>().SetTitle( "対抗戦", false);
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else
			{
				LdbEvent l_event = LDBManager.Instance.GetTable<LdbEvent>();
				if( l_event.IsEventFinished( LdbEvent.Event_Type.Competition ) )
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
					popup.GetComponent<ui_popup_message>().message.text = "現在対抗戦は開催しておりません。\n次回開催までお待ちください。";
					popup.GetComponent<ui_popup_message>().SetTitle( "対抗戦開催期間外です", false);
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
			}
		}
		else if( c.jumpId == 18 || c.jumpId == 19 )
		{
			// Jumps 18 and 19 do nothing until the cup guide flag is set, and after that they
			// always show the message.
			LdbTutorial tu_c = LDBManager.Instance.GetTable<LdbTutorial>();
			if( !tu_c.GetGuideFlag( LdbTutorial.GuideMode.CupRelease ) )
			{
				yield break;
			}
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
			popup.GetComponent<ui_popup_message>().message.text = "ランキング表示期間は終了いたしました。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(c.jumpId == 20)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
			popup.GetComponent<ui_popup_message>().message.text = "現在クラウンマッチは開催しておりません。\n次回開催までお待ちください。";
			popup.GetComponent<ui_popup_message>().SetTitle("クラウンマッチ開催期間外", false);
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if( c.jumpId == 21)
		{
			// For jump 21 the level message takes precedence over the closed-arena message; when
			// neither applies, nothing happens.
			LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
			LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
			if( ldb_user.Level < ldb_arena.EntryableLevel )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
				popup.GetComponent<ui_popup_message>().message.text = string.Format("クラブレベルを{0}にして\nアリーナ戦を解禁せよ！", ldb_arena.EntryableLevel );
				popup.GetComponent<ui_popup_message>().SetTitle("アリーナ戦", false);
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else if( !ldb_arena.IsArenaOpen )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, transform.localPosition.z - 10f), this);
				popup.GetComponent<ui_popup_message>().message.text = "現在アリーナ戦は開催しておりません。\n開催までお待ちください。";
				popup.GetComponent<ui_popup_message>().SetTitle( "警告!", false);
				popup.GetComponent<ResizePopup>().SizeToFit();				
			}
		}
	}

	private IEnumerator _wait_network(string jump_sequence)
	{
		//通信タイミングぶつけ
		if (!SequenceManager.Instance.seq_login.is_finish_mypage)
		{
			// Repeats the login wait before the sequence changes.
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, transform.localPosition.z - 10f), this);
			while (!SequenceManager.Instance.seq_login.is_finish_mypage)
			{
				yield return null;
			}
			popup.GetComponent<SeqPopup>().Close();
		}
		if (string.Equals(jump_sequence, "ui_study_abroad_top"))
		{
			// The waiting popup is closed here only when ChangeSequence returns false; on success
			// it is left open.
			GameObject waitPupup = ui_popup_waiting.Open(new Vector3(0, 0, transform.localPosition.z - 10f));

			if (!ChangeSequence(jump_sequence, false) && null != waitPupup)
			{
				waitPupup.GetComponent<ui_popup_waiting>().Close();
			}
		}
		else if (string.Equals(jump_sequence, "ui_IKB_baikyaku"))
		{
			ChangeSequence(jump_sequence, false);

			// Looks up the new sequence's object by its clone name right after ChangeSequence, so
			// that object must already exist; GameObject.Find returns null otherwise.
			GameObject.Find("ui_IKB_baikyaku(Clone)")
				.SendMessage("ShowBaikyakuWithOutGotoIkusei");
		}
		else
		{
			ChangeSequence(jump_sequence, false);
		}
	}

	public void ChangeHeaderText(string spriteName, float space = 25f)
	{
		headerTextSprite.spriteName = spriteName;
		headerTextSprite.MakePixelPerfect();

		float w = UiConfig.SCREEN_WIDTH * 0.5f;

		headerTextSprite.pivot = UIWidget.Pivot.Right;
		headerLineC.transform.localPosition = new Vector3(headerTextSprite.transform.localPosition.x + space, headerLineC.transform.localPosition.y, headerLineC.transform.localPosition.z);
		headerLineC.pivot = UIWidget.Pivot.Left;
		// Lines L and R are set 1 unit on either side of C and scaled toward half the screen
		// width. Example: with w 320 and C at x 125, L goes to 126 with x scale 446 and R to 124
		// with x scale 196.
		headerLineL.transform.localPosition = new Vector3(headerLineC.transform.localPosition.x + 1f, headerLineL.transform.localPosition.y, headerLineL.transform.localPosition.z);
		headerLineL.transform.localScale = new Vector3(w + headerLineL.transform.localPosition.x, headerLineL.transform.localScale.y, headerLineL.transform.localScale.z);
		headerLineC.pivot = UIWidget.Pivot.Right;
		headerLineR.transform.localPosition = new Vector3(headerLineC.transform.localPosition.x - 1f, headerLineR.transform.localPosition.y, headerLineR.transform.localPosition.z);
		headerLineR.transform.localScale = new Vector3(w - headerLineR.transform.localPosition.x, headerLineR.transform.localScale.y, headerLineR.transform.localScale.z);
		// Pivots are restored to Center for the middle line and Left for the text after placement.
		headerLineC.pivot = UIWidget.Pivot.Center;

		headerTextSprite.pivot = UIWidget.Pivot.Left;
	}

	public void SetTitleSkipFlag(bool flg)
	{
		skipTitle = flg;
	}

	List<InfoContents> ParseContents(LdbInformation.Information info)
	{
		// The first piece is always a banner from the entry's own image and link fields, placed
		// ahead of anything in content.
		List<InfoContents> contentsList = new List<InfoContents>();

		InfoContents cc;	// pickup_info banner
		cc = new InfoContents();
		cc.type = InfoContents.Type.Banner;
		cc.bannerId = info.image_id;
		cc.jumpId = info.jump_id;
		cc.link_param_1 = info.link_param_1;
		cc.link_param_2 = info.link_param_2;
		cc.url = info.link_url;
		contentsList.Add(cc);

		// Only pieces matching "<img " with a space become banners; every other piece, including
		// "<img" without a space, becomes text.
		var bannerReg = new Regex("<img .*?>");
		var bannerIdReg = new Regex("banner_id=(-?\\d+)");
		var jumpIdReg = new Regex("jump_id=(-?\\d+)");
		var link_param_1_Reg = new Regex("link_param_1=(-?\\d+)");
		var link_param_2_Reg = new Regex("link_param_2=(-?\\d+)");
		var urlReg = new Regex("url=\"(.*?)\"");

		List<string> arr = Parse(info.content);
		foreach (string s in arr) {
			InfoContents c;
			c = new InfoContents();

			var m = bannerReg.Match(s);
			if (m.Success) {
				c.type = InfoContents.Type.Banner;

				// banner_id
				m = bannerIdReg.Match(s);
				// Missing attributes fall back to banner_id -1, jump_id 0, link params -1 and an
				// empty url; int.Parse throws OverflowException for a number too large for int.
				if (m.Success){
					c.bannerId = int.Parse(m.Groups[1].Value);
				}
				else{
					c.bannerId = -1;
				}

				// jump_id
				m = jumpIdReg.Match(s);
				if (m.Success){
					c.jumpId = int.Parse(m.Groups[1].Value);
				}
				else{
					c.jumpId = 0;
				}

				// link_param_1
				m = link_param_1_Reg.Match(s);
				if (m.Success){
					c.link_param_1 = int.Parse(m.Groups[1].Value);
				}
				else{
					c.link_param_1 = -1;
				}

				// link_param_2
				m = link_param_2_Reg.Match(s);
				if (m.Success){
					c.link_param_2 = int.Parse(m.Groups[1].Value);
				}
				else{
					c.link_param_2 = -1;
				}

				// url
				m = urlReg.Match(s);
				if (m.Success){
					c.url = m.Groups[1].Value;
				}
				else{
					c.url = string.Empty;
				}

				contentsList.Add(c);
			}
			else
			{
				c.type = InfoContents.Type.Text;
				c.text = s;
				contentsList.Add(c);
			}
		}

		return contentsList;
	}

	List<string> Parse(string str)
	{
		// Splits the string, in order, into text pieces and whole img tags; each tag ends at its
		// first ">".
		List<string> applicationstrList = new List<string>();
		var regtagimg = new Regex("<img");
		var regclosebr = new Regex(">");
		while(!string.IsNullOrEmpty(str))
		{
			var match2 = regtagimg.Match(str);
			if (match2.Success)
			{
				string otherstr;
				if (match2.Index > 0)
				{
					otherstr = str.Substring(0, match2.Index);
					// 特殊文字処理
					int lastIndex = otherstr.Length-1;
					// A single newline, or a CRLF, directly before a tag is dropped from the text
					// piece.
					if( otherstr[lastIndex] == '\n' )
					{
						if( lastIndex > 0 && otherstr[lastIndex - 1] == '\r' ) lastIndex--;
						otherstr = otherstr.Substring(0, lastIndex);
					}

					applicationstrList.Add(otherstr);
					str = str.Substring(match2.Index);
				}
				// タグを取得
				var matchMine = regclosebr.Match(str);
				if (matchMine.Success)
				{
					// タグ追加
					applicationstrList.Add(str.Substring(0,matchMine.Index+1));
					str = str.Substring(matchMine.Index+1);
					int cr_lf_width = 0;
					// A CR or CRLF directly after a tag is dropped when more text follows.
					// Example: "Hello\n<img banner_id=3>\r\nWorld" gives "Hello", "<img
					// banner_id=3>" and "World".
					if( cr_lf_width < str.Length - 1 && str[cr_lf_width] == '\r' )
					{
						if(cr_lf_width < str.Length - 1 && str[cr_lf_width + 1] == '\n' )
						{
							cr_lf_width++;
						}
						str = str.Substring(cr_lf_width + 1);
					}
				}
				else
				{
					// An "<img" with no closing ">" makes the rest one piece, which ParseContents
					// then treats as text.
					applicationstrList.Add(str);
					str = null;
				}
			}
			else
			{
				applicationstrList.Add(str);
				str = null;
			}
		}
		return applicationstrList;
	}
	//　InformationArrayから参照する情報がピックアップ情報かどうか
	public bool IsTimeOk(LdbInformation.Information _info)
	{
		// Unless both pickup_start and pickup_end are set, the entry is always shown.
		if (string.IsNullOrEmpty(_info.pickup_start) || string.IsNullOrEmpty(_info.pickup_end))
		{
			return true;
		}
		bool ret = true;
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		System.DateTime now = ldb_user.GetNow();
		// 期間開始
		System.DateTime start = System.DateTime.Parse( _info.pickup_start );
		System.TimeSpan s = now.Subtract( start );
		if( s < System.TimeSpan.Zero )
		{
			ret = false;
		}
		else
		{
			// 期間終了
			System.DateTime end = System.DateTime.Parse( _info.pickup_end );
			System.TimeSpan e = now.Subtract( end );
			if( e > System.TimeSpan.Zero )
			{
				ret = false;
			}
		}
		return ret;
	}
}
