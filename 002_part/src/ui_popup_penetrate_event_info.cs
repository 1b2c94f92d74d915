/*
 * Builds a scrollable event-information popup from one information record and handles banner taps
 * and the reward button. Init stores the callback, hides the reward button when the event has
 * neither ranking nor personal rewards, and starts _init. _init waits for the popup to open,
 * splits the content into banner and text pieces with ParseContents and Parse, and downloads all
 * banner images. It then stacks the title, the pieces and an optional SNS block under scrollRoot.
 * Every Create method shares offsetY: it places its child at -offsetY, adds the child's height,
 * then appends a spacer. Banner taps go through _check_change_sequence and _wait_network, which
 * either open a URL directly or wait for the my-page load and then change sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class ui_popup_penetrate_event_info : OneButtonPopup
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
	public float spaceBetweenContents;	// インフォメーションコンテンツタイプ間の隙間
	public float spaceBetweenInformation;	// インフォメーション間の隙間
	/// <summary>
	/// Running depth of the content stacked so far under scrollRoot. Each Create method places its
	/// child from this value and then grows it, so the calls must run from top to bottom.
	/// </summary>
	private float offsetY = 0.0f;
	/// <summary>
	/// When true, CreateTitle adds nothing, so the first content piece sits at depth 0.
	/// </summary>
	private bool skipTitle = false;
	System.Collections.ArrayList informationList = new System.Collections.ArrayList();

	LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo = null;

	/// <summary>
	/// When true, a banner tap can still open a jump-id-12 URL but never changes sequence.
	/// </summary>
	bool only_openurl_when_banner_tapped = false;

	[SerializeField] private BoxCollider buttonCollider = null;
	[SerializeField] private GameObject rewardButton = null;

	private System.Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickReward;
	/// <summary>
	/// Parameterless callback from the probability-info overload. OnClickReward uses it only when
	/// onClickReward is null.
	/// </summary>
	private System.Action clickReward = null;

	/// <summary>
	/// Entry point for event-detail records. eventInfo is kept so OnClickReward can hand it back to
	/// the callback.
	/// </summary>
	public void Init(LdbPenetrateEvent.EVENT_DETAIL_INFO info, System.Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickReward)
	{
		this.onClickReward = onClickReward;
		eventInfo = info;

		if (!info.exist_personal_reward && !info.exist_ranking)
		{
			rewardButton.SetActive(false);
		}

		// お知らせ情報を取得する
		StartCoroutine(_init(info.info));
	}

	/// <summary>
	/// Entry point for probability records. eventInfo stays unset here, so the reward button uses
	/// the parameterless callback.
	/// </summary>
	public void Init(LdbPenetrateEvent.PROBABILITY_INFO info, System.Action onClickReward)
	{
		this.clickReward = onClickReward;
		this.clickReward = onClickReward;

		if (!info.exist_personal_reward && !info.exist_ranking)
		{
			rewardButton.SetActive(false);
		}

		// お知らせ情報を取得する
		StartCoroutine(_init(info.info));
	}

	private System.Collections.IEnumerator _init(LdbInformation.Information info)
	{
		// Layout starts only after the popup reports it is open, so a SetTitleSkipFlag call made
		// before then still takes effect.
		while( !this.is_opened )
		{
			yield return null;
		}

		List<ui_popup_information.InfoContents> contentsList = ParseContents(info);

		// Banner pieces with id -1 have no image and are left out here and in CreateBanner. This
		// list also covers the header banner that ParseContents builds from info.image_id.
		List<int> bannerIdList = new List<int>();
		foreach (ui_popup_information.InfoContents c in contentsList)
		{
			if (c.type == ui_popup_information.InfoContents.Type.Banner && c.bannerId != -1)
			{
				bannerIdList.Add(c.bannerId);
			}
		}

		// All images are requested in one batch, and the coroutine polls each frame until
		// BannerManager stops loading, so no banner is created while loading is still in progress.
		if (bannerIdList.Count > 0)
		{
			BannerManager.Instance.StartDownload(bannerIdList.ToArray());
			// 終了待ち
			while (BannerManager.Instance.isLoading())
			{
				yield return null;
			}
		}

		CreateTitle(info);

		// コンテンツに合わせて作成する
		foreach (ui_popup_information.InfoContents c in contentsList)
		{
			switch (c.type)
			{
			case ui_popup_information.InfoContents.Type.Banner:
				CreateBanner(info, c);
				break;

			case ui_popup_information.InfoContents.Type.Text:
				CreateText(info, c.text);
				break;

			// Any other content type adds nothing and leaves offsetY unchanged.
			default:
				break;
			}
		}

		// sns用プレハブのみ先に取得しているため、コンテンツ追加の後、最後に追加する必要がある
		CreateSns(info);
	}

	//タイトル作成
	private void CreateTitle(LdbInformation.Information info)
	{
		if (skipTitle == true)
		{
			return;
		}

		GameObject captionObj = NGUITools.AddChild(this.scrollRoot, captionPrefab);
		InfoObject_Caption caption = captionObj.GetComponent<InfoObject_Caption>();
		caption.Init(this.gameObject, info);
		// GameObject.Find searches all active scene objects by name, not only those under
		// captionObj; the same holds for the Title and SubTitle lookups below.
		GameObject.Find("Day").SetActive(false);

		Vector3 pos = captionObj.transform.localPosition;
		pos.y = -offsetY;
		captionObj.transform.localPosition = pos;

		offsetY += caption.height;

		GameObject title_text = GameObject.Find("InfoObject_Caption(Clone)/Title");
		Vector3 title_pos = title_text.transform.localPosition;
		title_pos.x = 33.0f;
		title_text.transform.localPosition = title_pos;

		GameObject subtitle = GameObject.Find("SubTitle");
		Vector3 subtitle_pos = subtitle.transform.localPosition;
		subtitle_pos.x = 33.0f;
		subtitle.transform.localPosition = subtitle_pos;

		// タイトルだけは文面長くなるので、小さくさせていただきます
		Vector3 spScale = new Vector3(26.0f, 26.0f, 1.0f);
		// Title width is capped at 570: when 26 times the label's relative width exceeds it, only
		// the x scale shrinks. Example: a relative width of 30 gives 780, so rate = 570/780 ≈
		// 0.731 and x scale ≈ 19.0 while y stays 26. Under the cap the scale is left untouched.
		if (570.0f < spScale.x * title_text.GetComponent<UILabel>().relativeSize.x)
		{
			float rate = 570.0f / ( spScale.x * title_text.GetComponent<UILabel>().relativeSize.x );
			spScale.x = spScale.x * rate;
			title_text.transform.localScale = spScale;
		}
		// サブタイトルも小さくさせていただきます
		spScale = new Vector3(24.0f, 24.0f, 1.0f);
		// The same 570 cap applies to the subtitle from a base of 24. Example: a relative width of
		// 25 gives 600, so rate is 0.95 and x scale is 22.8.
		if (570.0f < spScale.x * subtitle.GetComponent<UILabel>().relativeSize.x)
		{
			float rate = 570.0f / ( spScale.x * subtitle.GetComponent<UILabel>().relativeSize.x );
			spScale.x = spScale.x * rate;
			subtitle.transform.localScale = spScale;
		}

		CreateSpace(info, spaceBetweenContents);	// タイトル間の隙間作成
	}

	// バナー作成
	private void CreateBanner(LdbInformation.Information info, ui_popup_information.InfoContents c)
	{
		// -1 marks a banner without an image, including a header whose image_id is -1. In that
		// case nothing is added and offsetY does not move.
		if (c.bannerId == -1)
		{
			return;
		}

		GameObject infoObj = NGUITools.AddChild(this.scrollRoot, bannerPrefab);
		InfoObject_Banner banner = infoObj.GetComponent<InfoObject_Banner>();
		banner.Init(this.gameObject, info, c);

		Vector3 pos = infoObj.transform.localPosition;
		pos.y = -offsetY;
		infoObj.transform.localPosition = pos;

		offsetY += banner.height;
		CreateSpace(info, spaceBetweenContents);	// 画像とテキスト間の隙間作成
	}

	//テキスト作成（タイトル以外）
	private void CreateText(LdbInformation.Information info, string text)
	{
		GameObject infoObj = NGUITools.AddChild(this.scrollRoot, textPrefab);
		InfoObject_Text cont = infoObj.GetComponent<InfoObject_Text>();
		cont.Init(this.gameObject, info, text);

		Vector3 pos = infoObj.transform.localPosition;
		pos.y = -offsetY;
		infoObj.transform.localPosition = pos;

		offsetY += cont.height;
		CreateSpace(info, spaceBetweenContents);	// テキスト間の隙間作成
	}

	// SNS作成
	private void CreateSns(LdbInformation.Information info)
	{
		// SNS用オブジェクト作成
		if (info.is_sns == false)
		{
			return;
		}

		GameObject infoObj = NGUITools.AddChild(this.scrollRoot, snsPrefab);
		// Typed as the base InfoObject; only Init and height are used here.
		InfoObject sns = infoObj.GetComponent<InfoObject_SNS>();
		sns.Init(this.gameObject, info);

		Vector3 pos = infoObj.transform.localPosition;
		pos.y = -offsetY;
		infoObj.transform.localPosition = pos;

		offsetY += sns.height;
		CreateSpace(info, spaceBetweenContents);	// SNS間の隙間作成
	}


	// 潰しスプライトの高さを調整する
	private void CreateSpace(LdbInformation.Information info, float space)
	{
		// A zero or negative gap adds no spacer, so pieces butt together. Example: with
		// spaceBetweenContents 10, a 100-high caption at 0 puts the spacer at -100, and if the
		// spacer reports height 10 the next piece goes to -110.
		if (space <= 0.0f)
		{
			return;
		}

		GameObject infoObj = NGUITools.AddChild(this.scrollRoot, spacePrefab);
		InfoObject_Space cont = infoObj.GetComponent<InfoObject_Space>();
		cont.Init(this.gameObject, info);
		cont.CalculateBounds(space);

		Vector3 pos = infoObj.transform.localPosition;
		pos.y = -offsetY;
		infoObj.transform.localPosition = pos;

		offsetY += cont.height;
	}

	// インフォメーションからジャンプ
	public void TouchBannerButton(ui_popup_information.InfoContents c)
	{
		// Taps are ignored once the popup is closing, so no jump starts from a popup that is going
		// away.
		if (this.IsClosing)
		{
			return;
		}

		StartCoroutine(_check_change_sequence(c));
	}

	private System.Collections.IEnumerator _check_change_sequence(ui_popup_information.InfoContents c)
	{
		// Jump id 12 with a non-empty url opens it through Application.OpenURL and stops here.
		// This happens before both the only_openurl_when_banner_tapped check and the my-page wait.
		if (c.jumpId == 12 && !string.IsNullOrEmpty(c.url))
		{
			Application.OpenURL(c.url);
			yield break;
		}

		// ホームから開かれた時はシーケンス遷移は行わない
		if (only_openurl_when_banner_tapped)
		{
			yield break;
		}


		// ちょっと待つね
		if (!SequenceManager.Instance.seq_login.is_finish_mypage)
		{
			// A connecting popup is placed 10 units lower on z than this popup while the loop
			// polls is_finish_mypage each frame. It is closed once loading finishes.
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting",
				new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f), this);

			// マイページのロードが終わるまで待つ
			while (!SequenceManager.Instance.seq_login.is_finish_mypage)
				yield return null;

			popup.GetComponent<SeqPopup>().Close();
		}

		// The jump id and both link params are mapped to a sequence name. An empty result ends the
		// tap with no sound and no sequence change.
		string jump_sequence = MyPageBannerJumpTargets.GetJumpTarget(c.jumpId, c.link_param_1, c.link_param_2);
		if (!string.IsNullOrEmpty(jump_sequence))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			// Runs as a separate coroutine that repeats the my-page wait. That wait passes at once
			// when this coroutine has already waited.
			StartCoroutine(_wait_network(jump_sequence));
		}
	}

	private System.Collections.IEnumerator _wait_network(string jump_sequence)
	{

		// ちょっと待つね
		if (!SequenceManager.Instance.seq_login.is_finish_mypage)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting",
				new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f), this);

			// マイページのロードが終わるまで待つ
			while (!SequenceManager.Instance.seq_login.is_finish_mypage)
				yield return null;

			popup.GetComponent<SeqPopup>().Close();
		}

		// The study-abroad target gets a waiting overlay. A false result from ChangeSequence
		// closes the overlay again; on true it is left open.
		if (string.Equals(jump_sequence, "ui_study_abroad_top"))
		{
			GameObject load_obj = ui_popup_waiting.Open(
				new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 10.0f));

			bool open_rascendo_flag = ChangeSequence(jump_sequence, false);

			if (open_rascendo_flag == false && null != load_obj)
			{
				load_obj.GetComponent<ui_popup_waiting>().Close();
			}
		}
		else if (string.Equals(jump_sequence, "ui_IKB_baikyaku"))
		{
			ChangeSequence(jump_sequence, false);
			// The ui_IKB_baikyaku clone must exist as soon as ChangeSequence returns. SendMessage
			// then invokes ShowBaikyakuWithOutGotoIkusei by name on its components.
			GameObject IKBBuyGameObject = GameObject.Find("ui_IKB_baikyaku(Clone)");
			IKBBuyGameObject.SendMessage("ShowBaikyakuWithOutGotoIkusei");
		}
		else
		{
			ChangeSequence(jump_sequence, false);
		}
	}

	/// <summary>
	/// Swaps the header sprite and places the three line pieces around it. With the text pivot at
	/// Right, LineC goes `space` units right of the text's x. LineL starts 1 unit right of LineC
	/// with x scale halfWidth + x, and LineR starts 1 unit left of LineC with x scale halfWidth −
	/// x. Example: screen width 640, text x 100 and space 25 give LineC 125, LineL 126 scaled 446,
	/// and LineR 124 scaled 196.
	/// </summary>
	public void ChangeHeaderText(string spriteName, float space = 25f)
	{
		// テキストを更新
		this.headerTextSprite.spriteName = spriteName;
		this.headerTextSprite.MakePixelPerfect();

		// 画面サイズの取得
		float halfWidth = UiConfig.SCREEN_WIDTH * 0.5f;

		// テキストのスプライトを計算してずらす
		this.headerTextSprite.pivot = UIWidget.Pivot.Right;
		this.headerLineC.transform.localPosition = new Vector3(
			this.headerTextSprite.transform.localPosition.x + space,
			this.headerLineC.transform.localPosition.y,
			this.headerLineC.transform.localPosition.z);

		// 線のスプライトを計算して伸ばす
		this.headerLineC.pivot = UIWidget.Pivot.Left;
		this.headerLineL.transform.localPosition = new Vector3(
			this.headerLineC.transform.localPosition.x + 1,
			this.headerLineL.transform.localPosition.y,
			this.headerLineL.transform.localPosition.z);
		this.headerLineL.transform.localScale = new Vector3(
			halfWidth + this.headerLineL.transform.localPosition.x,
			this.headerLineL.transform.localScale.y,
			this.headerLineL.transform.localScale.z);

		// 線のスプライトを計算して伸ばす
		this.headerLineC.pivot = UIWidget.Pivot.Right;
		this.headerLineR.transform.localPosition = new Vector3(
			this.headerLineC.transform.localPosition.x - 1,
			this.headerLineR.transform.localPosition.y,
			this.headerLineR.transform.localPosition.z);
		this.headerLineR.transform.localScale = new Vector3(
			halfWidth - this.headerLineR.transform.localPosition.x,
			this.headerLineR.transform.localScale.y,
			this.headerLineR.transform.localScale.z);

		this.headerLineC.pivot = UIWidget.Pivot.Center;
		this.headerTextSprite.pivot = UIWidget.Pivot.Left;
	}

	/// <summary>
	/// Must be called before the popup opens, because _init lays out the title once is_opened turns
	/// true.
	/// </summary>
	public void SetTitleSkipFlag(bool flg)
	{
		skipTitle = flg;
	}

	/// <summary>
	/// Always starts with a banner piece built from the record's header fields, then adds one piece
	/// per Parse segment. A segment is a banner only if it contains "&lt;img " followed later by
	/// "&gt;"; missing attributes default to bannerId -1, jumpId 0, link params -1 and an empty
	/// url. Example: &lt;img banner_id=5 jump_id=3 url="x"&gt; gives bannerId 5, jumpId 3, params
	/// -1, url x, while "&lt;img&gt;" has no space and becomes text.
	/// </summary>
	private List<ui_popup_information.InfoContents> ParseContents(LdbInformation.Information info)
	{
		List<ui_popup_information.InfoContents> ret = new List<ui_popup_information.InfoContents>();

		// 先頭にはバナーを配置
		ui_popup_information.InfoContents banner = default(ui_popup_information.InfoContents);
		banner.type = ui_popup_information.InfoContents.Type.Banner;
		banner.bannerId = info.image_id;
		banner.jumpId = info.jump_id;
		banner.link_param_1 = info.link_param_1;
		banner.link_param_2 = info.link_param_2;
		banner.url = info.link_url;
		ret.Add(banner);

		Regex imgRegex = new Regex("<img .*?>");
		Regex imgBannerIdRegex = new Regex("banner_id=(-?\\d+)");
		Regex imgJumpId = new Regex("jump_id=(-?\\d+)");
		Regex imgLinkParam1 = new Regex("link_param_1=(-?\\d+)");
		Regex imgLinkParam2 = new Regex("link_param_2=(-?\\d+)");
		// Takes the first double-quoted value that follows url=.
		Regex imgUrlRegex = new Regex("url=\"(.*?)\"");
		List<string> strList = this.Parse(info.content);
		foreach (var str in strList)
		{
			ui_popup_information.InfoContents c = default(ui_popup_information.InfoContents);
			Match m = imgRegex.Match(str);
			if (m.Success)
			{
				c.type = ui_popup_information.InfoContents.Type.Banner;
				m = imgBannerIdRegex.Match(str);
				if (m.Success)
				{
					c.bannerId = int.Parse(m.Groups[1].Value);
				}
				else
				{
					c.bannerId = -1;
				}
				m = imgJumpId.Match(str);
				if (m.Success)
				{
					c.jumpId = int.Parse(m.Groups[1].Value);
				}
				else
				{
					c.jumpId = 0;
				}
				m = imgLinkParam1.Match(str);
				if (m.Success)
				{
					c.link_param_1 = int.Parse(m.Groups[1].Value);
				}
				else
				{
					c.link_param_1 = -1;
				}
				m = imgLinkParam2.Match(str);
				if (m.Success)
				{
					c.link_param_2 = int.Parse(m.Groups[1].Value);
				}
				else
				{
					c.link_param_2 = -1;
				}
				m = imgUrlRegex.Match(str);
				if (m.Success)
				{
					c.url = m.Groups[1].Value;
				}
				else
				{
					c.url = string.Empty;
				}
				ret.Add(c);
			}
			else
			{
				c.type = ui_popup_information.InfoContents.Type.Text;
				c.text = str;
				ret.Add(c);
			}
		}

		return ret;
	}

	/// <summary>
	/// Splits content into alternating text and tag segments. Text before each "&lt;img" loses one
	/// trailing LF or CRLF, each tag runs to the first "&gt;" after it, and a CR or CRLF just after
	/// the tag is dropped. Example: "abc\r\n&lt;img banner_id=3&gt;\r\nxyz" yields "abc", "&lt;img
	/// banner_id=3&gt;", "xyz". A null or empty input yields an empty list.
	/// </summary>
	private List<string> Parse(string str)
	{
		List<string> ret = new List<string>();

		Regex imgStart = new Regex("<img");
		Regex imgEnd = new Regex(">");
		while (!string.IsNullOrEmpty(str))
		{
			Match m = imgStart.Match(str);
			if (m.Success)
			{
				// Index 0 means the string already starts with the tag, so no text segment is
				// emitted.
				if (m.Index > 0)
				{
					string tmpStr = str.Substring(0, m.Index);

					// 末尾の改行を取り除く
					int tmpLength = tmpStr.Length - 1;
					// m.Index > 0 guarantees tmpStr is non-empty. Only a final LF, with an
					// optional CR before it, is stripped; a lone trailing CR stays.
					if (tmpStr[tmpLength] == '\n') // LF
					{
						if (tmpLength > 0 && tmpStr[tmpLength - 1] == '\r') // CR
						{
							tmpLength--;
						}
						tmpStr = tmpStr.Substring(0, tmpLength);
					}

					ret.Add(tmpStr);
					str = str.Substring(m.Index);
				}
				Match ma = imgEnd.Match(str);
				// A "<img" with no later ">" matches nothing here, so the rest is kept as plain
				// text and parsing ends.
				if (ma.Success)
				{
					ret.Add(str.Substring(0, ma.Index + 1));
					str = str.Substring(ma.Index + 1);

					// 先頭の改行を取り除く
					int headIndex = 0;
					// A leading CR, or CR followed by LF, is dropped only when at least two
					// characters remain. A leading lone LF, or a CR that is the last character,
					// stays in the next text segment.
					if ((headIndex < (str.Length - 1)) && (str[headIndex] == '\r')) // CR
					{
						if ((headIndex < (str.Length - 1)) && (str[headIndex + 1] == '\n')) // LF
						{
							headIndex++;
						}
						str = str.Substring(headIndex + 1);
					}
				}
				else
				{
					ret.Add(str);
					str = null;
				}
			}
			else
			{
				ret.Add(str);
				str = null;
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns true when either pickup bound is empty. Otherwise it is true only when LdbUser's
	/// current time lies between start and end, both ends included. DateTime.Parse throws
	/// FormatException on text it cannot read.
	/// </summary>
	public bool IsTimeOk(LdbInformation.Information _info)
	{
		if (string.IsNullOrEmpty(_info.pickup_start) || string.IsNullOrEmpty(_info.pickup_end))
		{
			return true;
		}

		bool isOK = true;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		// 今の時間
		var now = user.GetNow();

		var start = System.DateTime.Parse(_info.pickup_start);
		var to = now.Subtract(start);
		if (to < System.TimeSpan.Zero)
		{
			isOK = false;
		}
		else
		{
			var end = System.DateTime.Parse(_info.pickup_end);
			var fromEnd = now.Subtract(end);
			if (fromEnd > System.TimeSpan.Zero)
			{
				isOK = false;
			}
		}

		return isOK;
	}

	/// <summary>
	/// The event-detail callback, which receives the stored eventInfo, takes precedence over the
	/// parameterless one. After either runs, the popup closes and the button collider is disabled
	/// so further taps are not registered.
	/// </summary>
	private void OnClickReward()
	{
		if (this.IsClosing)
		{
			return;
		}

		if (onClickReward != null)
		{
			this.onClickReward(eventInfo);
		}
		else if (clickReward != null)
		{
			this.clickReward();
		}

		Close();
		buttonCollider.enabled = false;
	}

}
