/*
 * Runs the help screen. Init fills a grid with one banner per main title. For titles below
 * LICENSE_AND_CREDIT_TITLE_INDEX it also builds an off-screen sub-banner panel listing that
 * title's topics. Touching a main banner either leaves the screen (the three special indices) or
 * slides its panel in. Touching a topic opens a message popup built from the title and body IDs.
 * sub_id records the open panel (-1 when none), and is_animating blocks input while a slide runs.
 */
using UnityEngine;
using System;

public class seq_help : SeqBase
{
	private const int LICENSE_AND_CREDIT_TITLE_INDEX = 18; // ライセンス・クレジットのタイトルのindex(固定)
	private const int TERMS_OF_SERVICE_TITLE_INDEX = 19; // サービス利用規約
	private const int PRIVACY_POLICY_TITLE_INDEX = 20; // プライバシーポリシー
	
	public UIGrid grid_main_title;
	public GameObject go_main_title_root;	// 見出し用Rootオブジェクト
	public GameObject go_sub_title_root;	// 詳細ヘルプ用Rootオブジェクト

	/// <summary>
	/// Index i here is the main banner index. Only the first LICENSE_AND_CREDIT_TITLE_INDEX entries
	/// have a matching group in sub_msg_ids.
	/// </summary>
	int[] main_title_msg_ids = new int[]{ // 見出しTableIDリスト
		379,
		380,
		381,
		401,
		402,
		403,
		757,
		404,
		405,
		406,
		537,
		407,
		408,
		409,
		410,
		619,
		628,
		411,
		383,
		382,
		798,
	};
	
	/// <summary>
	/// Each row is {title ID, body ID}. Groups are indexed by main title, and rows are indexed by
	/// topic within that group.
	/// </summary>
	int[][,] sub_msg_ids = new int[][,]{ // タイトル毎詳細ヘルプ文章TableIDリスト
		new int[,] {
			{   1,  35 },
			{   2,  36 },
		},
		new int[,] {
			{   3,  37 },
			{   4,  38 },
			{   5,  39 },
			{   6,  40 },
			{   7,  41 },
			{ 735, 736 },
			{ 737, 738 },
		},
		new int[,] {
			{   8,  42 },
			{   9,  43 },
			{  10,  44 },
			{  11,  45 },
			{  12,  46 },
			{  13,  47 },
			{  14,  48 },
			{  15,  49 },
			{  16,  50 },
			{  17,  51 },
			{  18,  52 },
			{  19,  53 },
			{  20,  54 },
			{  21,  55 },
			{  22,  56 },
			{  23,  57 },
			{  24,  58 },
			{  25,  59 },
			{  26,  60 },
			{ 622, 626 },
			{ 629, 630 },
			{ 645, 650 },
			{ 657, 658 },
			{ 691, 698 },
		},
		new int[,] {
			{  27,  61 },
			{  28,  62 },
			{  29,  63 },
			{  30,  64 },
			{  31,  65 },
			{  32,  66 },
			{  33,  67 },
			{  34,  68 },
			{ 412, 467 },
			{ 820, 821 },
			{ 822, 823 },
			{ 413, 468 },
			{ 414, 469 },
			{ 415, 470 },
			{ 662, 663 },
			{ 692, 699 },
			{ 709, 710 },
			{ 815, 816 },
			{ 726, 727 },
		},
		new int[,] {
			{ 416, 471 },
			{ 417, 472 },
			{ 418, 473 },
			{ 419, 474 },
			{ 420, 475 },
			{ 421, 476 },
			{ 422, 477 },
			{ 423, 478 },
			{ 424, 479 },
			{ 664, 665 },
		},
		new int[,] {
			{ 425, 480 },
			{ 426, 481 },
			{ 427, 482 },
			{ 428, 483 },
		},
		new int[,] {
			{ 758, 766 },
			{ 759, 767 },
			{ 760, 768 },
			{ 761, 769 },
			{ 762, 770 },
			{ 763, 771 },
			{ 764, 772 },
			{ 765, 773 },
		},
		new int[,] {
			{ 432, 487 },
			{ 433, 488 },
			{ 434, 489 },
			{ 435, 490 },
			{ 436, 491 },
			{ 437, 492 },
			{ 438, 493 },
			{ 439, 494 },
			{ 646, 651 },
			{ 647, 652 },
			{ 648, 653 },
			{ 649, 654 },
			{ 693, 700 },
			{ 694, 701 },
		},
		new int[,] {
			{ 440, 495 },
			{ 441, 496 },
			{ 442, 497 },
			{ 443, 498 },
			{ 444, 499 },
			{ 445, 500 },
			{ 446, 501 },
			{ 695, 702 },
			{ 696, 703 },
		},
		new int[,] {
			{ 447, 502 },
			{ 448, 503 },
			{ 449, 504 },
			{ 450, 505 },
		},
		new int[,] {
			{ 538, 542 },
			{ 539, 543 },
			{ 540, 544 },
			{ 541, 545 },
			{ 546, 547 },
			{ 697, 704 },
			{ 728, 729 },
		},
		new int[,] {
			{ 451, 506 },
			{ 452, 507 },
			{ 453, 508 },
			{ 668, 670 },
		},
		new int[,] {
			{ 454, 509 },
			{ 455, 510 },
			{ 456, 511 },
			{ 457, 512 },
			{ 724, 725 },
		},
		new int[,] {
			{ 458, 513 },
			{ 459, 514 },
			{ 460, 515 },
		},
		new int[,] {
			{ 461, 516 },
		},
		new int[,] {
			{ 620, 624 },
			{ 623, 627 },
		},
		new int[,] {
			{ 621, 625 },
		},
		new int[,] {
			{ 462, 517 },
			{ 667, 669 },
			{ 463, 518 },
			{ 465, 520 },
			{ 466, 521 },
		},
	};

	//--------------------------------------
	private int sub_id = -1;
	/// <summary>
	/// Sized to every main title, but slots at LICENSE_AND_CREDIT_TITLE_INDEX and above stay null
	/// because no panel is built for them.
	/// </summary>
	private Transform[] tr_sub_banners;
	private bool is_animating = false;
	
	//------------------------------------------------------------------
	void Awake()
	{
		this.tr_sub_banners = new Transform[this.main_title_msg_ids.Length];
		// The default destination when the back key is pressed with no panel open.
		this.back_sequence = "ui_etc_top";
	}
	
	//------------------------------------------------------
	void Start () 
	{
		this.Init();
		
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}
	
	//------------------------------------------------------
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !SequenceManager.Instance.IsChanging()) 
		{
			if (this.canReturnByHWButton == false) return;
			
			// With a panel open, Escape only slides it closed, and it does nothing while a slide
			// is still running.
			if (0 <= this.sub_id) {
				if (!this.is_animating) {
					this.HideSubBanner();
				}
			} else {
				// The back callback runs at most once because it is cleared after the call.
				if (this.on_back_button != null) {
					this.on_back_button();
					this.on_back_button = null;
				}
				// The value "back" returns to the previous sequence; any other non-empty value
				// names the sequence to open.
				if (this.back_sequence == "back") {
					SequenceManager.Instance.BackSequence();
				} else if (this.back_sequence != string.Empty) {
					this.ChangeSequence(this.back_sequence, false, true);
				}
			}
		}
	}
	
	//----------------------------------------------------------------
	void Init()
	{
		LdbMessage message_table = LDBManager.Instance.GetTable<LdbMessage>();
		if (null != this.grid_main_title) {
			for (int i = 0; i < this.main_title_msg_ids.Length; ++i) {
				// グリッドの子を作る
				GameObject go_child = NGUITools.AddChild(this.grid_main_title.gameObject);
				if (null != go_child) {
					// Each main banner sits inside a wrapper child named after its index, for
					// example "0", "1".
					go_child.name = i.ToString("D");			
				
					// メインタイトルリストの生成
					go_child = NGUITools.AddChild(go_child, Resources.Load("Prefabs/UI_Parts/Help/HelpBanner") as GameObject);
		
					if (null != go_child) {
						UI_HLP_BannerController banner_ctrl = go_child.GetComponent<UI_HLP_BannerController>();
						if (null != banner_ctrl) {
							banner_ctrl.Init(this.gameObject, "TouchHelpMainBanner");
						}
						
						Transform tr = go_child.transform.Find("Label");
						if (null != tr) {
							UILabel label = tr.gameObject.GetComponent<UILabel>();
							if (null != label) {
								//Table参照テキストをラベルにセットする
								label.text = message_table.GetMessage(this.main_title_msg_ids[i]);
								// This one title text is shortened to "ライセンス" for display; every
								// other title is shown as the table returns it.
								if(label.text.CompareTo("ライセンス・クレジット") == 0){
									label.text = "ライセンス";
								}
							}
						}
					}
				}

				if (i < seq_help.LICENSE_AND_CREDIT_TITLE_INDEX) { //この数字未満のの時はサブタイトルを作る
					// サブタイトルリストの生成
					if (null != this.go_sub_title_root) {
						go_child = NGUITools.AddChild(this.go_sub_title_root, Resources.Load("Prefabs/UI_Parts/Help/SubBanners") as GameObject);
						if (null != go_child) {
							// Panels are named with two digits, for example "05" for index 5.
							go_child.name = i.ToString("D2");
							
							this.tr_sub_banners[i] = go_child.transform;
							
							// Panels start at x = 640, off to the side; ShowSubBanner slides one
							// to x = 0.
							this.tr_sub_banners[i].localPosition = new Vector3(640, 0, 0);
						
							UI_HLP_SubBannerController dp = go_child.GetComponent<UI_HLP_SubBannerController>();
			
							Transform create_tr = this.tr_sub_banners[i].Find("ScrollPanel/Grid");
							GameObject create_grid = (null != create_tr) ? create_tr.gameObject : null;
							if (null != create_grid) {
								UIGrid grid = create_grid.GetComponent<UIGrid>();
								
								// A 2D array's Length counts every element, so halving it gives
								// the number of rows. The first group has Length 4, which yields 2
								// topic banners.
								for (int j = 0; j < this.sub_msg_ids[i].Length / 2; ++j) {
								    go_child = NGUITools.AddChild(create_grid);
									if (null != go_child) {
										go_child.name = j.ToString("D");
									
										// Each topic banner shows the title ID from column 0;
										// column 1 is only read when the popup opens.
										go_child = NGUITools.AddChild(go_child, Resources.Load("Prefabs/UI_Parts/Help/HelpBanner") as GameObject);
										if (null != go_child) {
											UI_HLP_BannerController banner_ctrl = go_child.GetComponent<UI_HLP_BannerController>();
											if (null != banner_ctrl) {
												banner_ctrl.Init(this.gameObject, "TouchHelpBanner");
											}
											
											create_tr = go_child.transform.Find("Label");
											if (null != create_tr) {
												UILabel label = create_tr.gameObject.GetComponent<UILabel>();
												if (null != label) {
													//Table参照テキスト→Labelにセットする
													label.text = message_table.GetMessage(this.sub_msg_ids[i][j, 0]);
												}
											}				
										}
									}								
								}
								
								grid.repositionNow = true;
							}
							
							if (null != dp) {
								// The panel's drag setup receives the same row count used to build
								// the banners.
								dp.SettingDragPanel(this.sub_msg_ids[i].Length / 2);
							}							
						}						
					}					
				}
			}
			
			this.grid_main_title.repositionNow = true;
		}
	}
	
	//----------------------------------------------------------------
	void ShowSubBanner(int _id)
	{
		// sub_id is set even if the null checks below fail, so the back key will later try to hide
		// this panel.
		this.sub_id = _id;
		
		if ((null != this.go_main_title_root) && (null != this.tr_sub_banners[this.sub_id]) && (null != this.tr_sub_banners[this.sub_id].gameObject)) {
			this.is_animating = true;
			
			// The main list slides out to x = -640 over 0.15 s. The panel starts 0.1 s later, so
			// the input lock lasts about 0.25 s until FinishShowSub clears it.
			iTween.MoveTo(this.go_main_title_root,
				iTween.Hash("x", (int)(-640),
				"islocal", true,
				"time", 0.15,
				"delay", 0,
				"easetype", iTween.EaseType.linear));
				
			iTween.MoveTo(this.tr_sub_banners[this.sub_id].gameObject,
				iTween.Hash("x", 0,
				"islocal", true,
				"time", 0.15,
				"delay", 0.1,
				"easetype", iTween.EaseType.linear,
				"oncompletetarget", this.gameObject,
				"oncomplete", "FinishShowSub"));
		}
	}
	
	//----------------------------------------------------------------
	void FinishShowSub()
	{
		this.is_animating = false;
	}
	
	//----------------------------------------------------------------
	void HideSubBanner()
	{
		// The reverse of ShowSubBanner: the panel slides back to 640 first, then the main list
		// returns to 0, and FinishHideSub ends the lock.
		if ((null != this.go_main_title_root) && (null != this.tr_sub_banners[this.sub_id]) && (null != this.tr_sub_banners[this.sub_id].gameObject)) {
			this.is_animating = true;
			
			iTween.MoveTo(this.tr_sub_banners[this.sub_id].gameObject,
				iTween.Hash("x", 640,
				"islocal", true,
				"time", 0.15,
				"delay", 0,
				"easetype", iTween.EaseType.linear));
				
			iTween.MoveTo(this.go_main_title_root,
				iTween.Hash("x", 0,
				"islocal", true,
				"time", 0.15,
				"delay", 0.1,
				"easetype", iTween.EaseType.linear,
				"oncompletetarget", this.gameObject,
				"oncomplete", "FinishHideSub"));
		}
	}
	
	//----------------------------------------------------------------
	void FinishHideSub()
	{
		// Puts the panel's scroll back to its starting state, so the panel opens at the top the
		// next time it is shown.
		if (null != this.tr_sub_banners[this.sub_id]) { 
			Transform create_tr = this.tr_sub_banners[this.sub_id].Find("ScrollPanel");
			GameObject scroll_panel_obj = (null != create_tr) ? create_tr.gameObject: null;
			
			if (null != scroll_panel_obj) {
				UIDraggablePanel dp = scroll_panel_obj.GetComponent<UIDraggablePanel>();
				if (null != dp) {
					dp.ResetPosition();
				}
				
				UIPanel panel = scroll_panel_obj.GetComponent<UIPanel>();
				if (null != panel) {
					Vector3 pos = panel.transform.localPosition;
					pos.y = 0;
					panel.transform.localPosition = pos;

					Vector4 clip_range = panel.clipRange;
					clip_range.y = -70;
					panel.clipRange = clip_range;
				}
			}
		}
		
		// Clearing sub_id only after the reset is needed here, because the lines above look the
		// panel up through it.
		this.sub_id = -1;
		
		this.is_animating = false;
	}
	
	//----------------------------------------------------------------
	void OpenHelpPopup(int _id /*subid*/)
	{
		// _id selects the row inside the group chosen by sub_id, so this only works while a panel
		// is open.
		GameObject popup_obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
		
		if (popup_obj != null) {
			LdbMessage message_table = LDBManager.Instance.GetTable<LdbMessage>();		
			
			ui_popup_message popup = popup_obj.GetComponent<ui_popup_message>();
 			// The popup title comes from column 0 of the row and the body from column 1.
 			popup.SetTitle(message_table.GetMessage(this.sub_msg_ids[this.sub_id][_id, 0]), false, 0f);
			popup.SetMessage(message_table.GetMessage(this.sub_msg_ids[this.sub_id][_id, 1]));
			// The width and left pivot are set before SizeToFit so that the resize measures the
			// final text layout.
			popup.message.lineWidth = 560;
			popup.message.pivot = UIWidget.Pivot.Left;
			popup.onTouchButton = this.OnFinishHelpPopup;
			
			popup_obj.GetComponent<ResizePopup>().SizeToFit();
		}
	}
	
	//----------------------------------------------------------------
	void OnFinishHelpPopup()
	{
	}
		
	//============================================================================
	// UIButtonMessage呼び出し用
	//============================================================================
	//----------------------------------------------------------------
	void TouchBackButton()
	{
		// While a slide runs, the back button is ignored entirely; otherwise it closes the open
		// panel before falling back to TouchBack.
		if (!is_animating) {
			if (0 <= this.sub_id) {
				this.HideSubBanner();
			} else {
				this.TouchBack();
			}
		}
	}
	
	//------------------------------------------------------
	void TouchHelpMainBanner(int _id)
	{
		if (!is_animating) {
			// These three indices have no panel: one opens another sequence, and two open external
			// pages.
			if(_id == LICENSE_AND_CREDIT_TITLE_INDEX){
				//ライセンス・クレジット
				ChangeSequence("ui_license_and_credit", false, true);
				return;
			}else if(_id == TERMS_OF_SERVICE_TITLE_INDEX){
				//利用規約
				Application.OpenURL(UrlInfo.TERMS_OF_SERVICE);
				return;
			}else if(_id == PRIVACY_POLICY_TITLE_INDEX){
				//プライバシーポリシー
				Application.OpenURL(UrlInfo.PRIVACY_POLICY);
				return;
			}
			// The bound check stops indices past the title list from indexing tr_sub_banners.
			if (this.main_title_msg_ids.Length > _id) {
				this.ShowSubBanner(_id);
			}
		}
	}

	//------------------------------------------------------
	void TouchHelpBanner(int _id)
	{
		// The popup is not opened during a slide, because OpenHelpPopup reads sub_id, which
		// changes when the slides finish.
		if (!is_animating) {
			this.OpenHelpPopup(_id);
		}
	}		
}
