/*
 * Shows one entry of the represent history per page as a vertical list of event banners, titled
 * with that entry's year. The back and next buttons page through history_infos with wrap-around:
 * they close this popup, and OnDestroy opens a fresh one. A banner's ranking button fetches that
 * event's ranking, saves the page index and scroll state in static fields, and changes to the
 * ranking sequence. Closing normally resets those statics to their defaults.
 */
using System.Collections;
using UnityEngine;

public class ui_popup_represent_history : SeqPopup
{
	[SerializeField] public UILabel label_title;                         /// 初期化時に出る文字
	[SerializeField] public UIGrid banner_root;                         /// 初期化時にインスタンス生成するバナー
	[SerializeField] public GameObject banner_prefab;                       /// 生成するバナーのPrefabの設定
	//ボタン
	[SerializeField] public GameObject go_back_btn;                        /// 前のイベントに遷移するボタン
	[SerializeField] public GameObject go_next_btn;                        /// 次のイベントに遷移するボタン
	[SerializeField] public UILabel label_back_btn;                      /// 前のイベントに遷移するボタンのラベル
	[SerializeField] public UILabel label_next_btn;                      /// 次のイベントに遷移するボタンのラベル

	//リストの情報
	private int param;                                          /// 初期化時に引き渡されるイベント判別パラメータ
	public const float default_scroll_trans_pos_y = -78f;       /// スクロールパネルを初期化する際の座標
	public GameObject go_scroll_panel;                         /// スクロールリストの静的側オブジェクト

	//データベース情報
	private LdbRepresent ldb_represent;                          /// 必要更新情報
	private SeqBase parent_seq_base;                             /// 親シーケンス
	private int user_id;                                         /// 必要ユーザーID

	//プレハブ化していないが、当シーケンスで制御するオブジェクト
	private GameObject connectingPopup = null;                        /// 通信用@ポップアップ

	//画面遷移時に必要な情報
	private bool is_phase_change = false;                       /// 画面遷移フラグ
	private int new_param = -1;                                  /// 遷移しようとしているイベントID

	/// <summary>
	/// These are static so the values outlive this popup; OnClickRanking saves them and
	/// OnClickClose resets them.
	/// </summary>
	public static int param_for_returned = -1;                                                     /// 再度スクロールする場合に使用するパラメータ
	public static float scroll_trans_pos_y = default_scroll_trans_pos_y;                            /// 再度スクロールパネルを初期化する際の座標
	public static float default_scroll_clip_center_y = 15f;                                         /// セーフティエリアから推定されるスクロールパネルのデフォルト中央値
	public static float scroll_clip_center_y = default_scroll_clip_center_y;                        /// 再度スクロールパネルを初期化する際のクリップ範囲座標

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickClose;
		// The table is fetched in Awake so Init can use it.
		ldb_represent = LDBManager.Instance.GetTable<LdbRepresent>();
	}

	/// イベントステータス初期化
	public void Init(int _param, SeqBase _parent_seq_base, int _target_user_id, float _scroll_pos_y, float _clip_pos_y)
	{
		user_id = _target_user_id;
		parent_seq_base = _parent_seq_base;
		// A negative index falls back to 0 and a value past the end falls back to the last entry,
		// so 5 with three entries becomes 2.
		param = (0 <= _param) ? _param : 0;

		// With no history only the title is shown; no banners, collider or scroll position are set
		// up.
		if (ldb_represent.history_infos.Length == 0)
		{	//履歴が1つもないよぉって表示
			label_title.text = "履歴はありません";
			if (null != go_back_btn)
			{
				go_back_btn.SetActive(false);
			}
			if (null != go_next_btn)
			{
				go_next_btn.SetActive(false);
			}
			return;
		}

		if (param >= ldb_represent.history_infos.Length)
		{	//渡された値で履歴が存在しない場合一番新しいデータを取る
			param = ldb_represent.history_infos.Length - 1;
		}

		SetButton(param);

		if (null != label_title)
		{
			string year_string = string.Empty;
			year_string = string.Format("{0}年", ldb_represent.history_infos[param].year);
			label_title.text = year_string;
		}

		//バナーの情報セット
		if (null != banner_root && null != banner_prefab)
		{
			GameObject parent = banner_root.gameObject;
			if (null != parent)
			{
				float yOffset = 0f;
				Bounds bounds;
				// Banners stack downward with a 10-unit gap: each is placed at yOffset, then its
				// measured height plus 10 is subtracted, so three 80-unit banners land at 0, -90
				// and -180.
				for (int j = 0; j < ldb_represent.history_infos[param].event_info.Length; j++)
				{
					GameObject banner = NGUITools.AddChild(parent, banner_prefab);
					if (null != banner)
					{
						RepresentHistoryBanner banner_component = banner.GetComponent<RepresentHistoryBanner>();
						if (null != banner_component)
						{
							banner_component.Init(ldb_represent.history_infos[param].event_info[j],OnClickRanking);
						}
						Vector3 pos = banner.transform.localPosition;
						pos.y = yOffset;
						banner.transform.localPosition = pos;
						// The bounds are measured after the banner is positioned, relative to the
						// grid.
						bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, banner.transform);
						yOffset -= (bounds.size.y + 10);
					}
				}
			}
		}

		//スクロールできるようにBoxColliderを追加
		if(null != banner_root)
		{
			BoxCollider banner_root_coll = NGUITools.AddWidgetCollider(banner_root.gameObject);
			Vector3 ct = banner_root_coll.center;
			ct.z = -1.0f;     // 親の panel.depth + 2 < widget.depth を満たすように調整
			banner_root_coll.center = ct;
		}

		if (null != go_scroll_panel)
		{
			// Restores the scroll position and clip centre passed by the caller. OnClickRanking
			// saves these two values, and paging passes the defaults.
			go_scroll_panel.transform.localPosition = new Vector3(
			  go_scroll_panel.transform.localPosition.x,
			  _scroll_pos_y,
			  go_scroll_panel.transform.localPosition.z
			);
			{
				Vector4 scroll_panel_clip_pos = go_scroll_panel.GetComponent<UIPanel>().clipRange;
				scroll_panel_clip_pos.y = _clip_pos_y;
				go_scroll_panel.GetComponent<UIPanel>().clipRange = scroll_panel_clip_pos;
			}
		}

	}

	/// <summary>
	/// Shows both buttons, labelled with the years they lead to, when there are at least two
	/// entries; otherwise both stay hidden.
	/// </summary>
	private void SetButton(int _param)
	{
		/// 必ずボタンは膨らまない
		if (null != go_back_btn)
		{
			go_back_btn.SetActive(false);
		}
		if (null != go_next_btn)
		{
			go_next_btn.SetActive(false);
		}
		if (2 <= ldb_represent.history_infos.Length)
		{   /// 最低２つ以上イベントが無いとボタンは必要ない

			if (null != go_back_btn && null != label_back_btn)
			{
				go_back_btn.SetActive(true);
				label_back_btn.text = string.Format("{0}年", ldb_represent.history_infos[getBackHistoryIndex()].year);
			}

			if (null != go_next_btn && null != label_next_btn)
			{
				go_next_btn.SetActive(true);
				label_next_btn.text = string.Format("{0}年", ldb_represent.history_infos[getNextHistoryIndex()].year);

			}

			// With exactly two entries both directions reach the same other entry, so only one
			// button stays: next is hidden on index 0 and back on index 1.
			if (2 == ldb_represent.history_infos.Length)
			{  /// イベントが２つのみの場合、どちらかしかボタンは膨らまない
				if (0 == _param)
				{
					if (null != go_next_btn)
					{
						go_next_btn.SetActive(false);
					}
				}
				else if (1 == _param)
				{
					if (null != go_back_btn)
					{
						go_back_btn.SetActive(false);
					}
				}
			}
		}

	}

	/// 前のイベントを取得
	private int getBackHistoryIndex()
	{
		// Back moves to the next higher index and wraps from the last to 0, so with three entries
		// 0 goes to 1, 1 to 2, and 2 to 0.
		return ((ldb_represent.history_infos.Length - 1) > param) ? param + 1 : 0;
	}

	private int getNextHistoryIndex()
	{
		// Next moves to the next lower index and wraps from 0 to the last, so with three entries 0
		// goes to 2 and 2 goes to 1.
		return (0 < param) ? param - 1 : ldb_represent.history_infos.Length - 1;
	}

	/// ランキングへのアクセスボタンが押下されたときの処理
	private void OnClickRanking(int _event_id)
	{
		// Ignored while closing or during a sequence change.
		if (IsClosing)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// The connecting popup is placed 10 units lower in z than this popup, under the parent
		// sequence. It stays open until the ranking arrives or this popup is destroyed.
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting",
			new Vector3(0f, 0f, transform.localPosition.z - 10f),
			parent_seq_base
		);

		//再度表示する際のパラメータ
		is_phase_change = false;
		// Saves the page and scroll state so the history can be reopened where it was.
		param_for_returned = param;
		if (null != go_scroll_panel)
		{
			scroll_trans_pos_y = go_scroll_panel.transform.localPosition.y;
			scroll_clip_center_y = go_scroll_panel.GetComponent<UIPanel>().clipRange.y;
		}

		StartCoroutine(GetRankingInfo(_event_id));

	}

	/// 押下されたイベントのランキング情報を取得
	private IEnumerator GetRankingInfo(int _event_id)
	{
		bool is_finish = false;
		// The finish callback is set before the request, so a completion reported during
		// GetRepresentRank is still seen. The loop then checks once per frame and has no time
		// limit.
		ldb_represent.actionGetRepresentRankFinish = (() =>
		{
			is_finish = true;
		});

		ldb_represent.GetRepresentRank(_event_id, user_id);

		while (false == is_finish)
		{
			yield return null;
		}

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// Changes to the ranking sequence only after the data has arrived and the connecting popup
		// is closed.
		ChangeSequence("ui_represent_ranking_history", false);
	}

	/// ポップアップを閉じる際の処理
	private void OnClickClose()
	{
		if (IsClosing)
		{
			return;
		}

		// Clearing is_phase_change makes OnDestroy skip reopening.
		is_phase_change = false;

		param_for_returned = -1;
		scroll_trans_pos_y = default_scroll_trans_pos_y;    /// 名称がおかしいが、デフォルトの値は変更してはいけない。戻るボタンを押された際の再オープンに引き渡すパラメータがデフォ値のため
		scroll_clip_center_y = default_scroll_clip_center_y;
		Close();
	}

	/// 当シーケンス終了検知（Destroyメソッド）
	private new void OnDestroy()
	{
		// Hides the base method with new but still calls it first.
		base.OnDestroy();

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// The phase buttons only record new_param and close; the new page is opened here once this
		// object is destroyed.
		if (is_phase_change)
		{	//前もしくは次へボタン押下時の画面遷移処理
			OpenNewPopup(new_param);
		}
	}

	#region ボタン押下時処理
	private void OnClickPhaseBack()
	{
		if (IsClosing)
		{
			return;
		}

		new_param = getBackHistoryIndex();	//前のイベントをセット

		is_phase_change = true;
		Close();
	}

	private void OnClickPhaseNext()
	{
		if (IsClosing)
		{
			return;
		}

		new_param = getNextHistoryIndex();	//次のイベントをセット

		is_phase_change = true;
		Close();
	}
	#endregion

	/// 次の画面を開く
	private void OpenNewPopup(int _new_param)
	{
		// Opens at this popup's local position under the same parent sequence.
		GameObject ui_popup_represent_ranking = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_represent_history", transform.localPosition, parent_seq_base);
		ui_popup_represent_history popup_comp = ui_popup_represent_ranking.GetComponent<ui_popup_represent_history>();
		// Paging always starts the new page at the default scroll position and clip centre.
		popup_comp.Init(_new_param, parent_seq_base, user_id, default_scroll_trans_pos_y, default_scroll_clip_center_y);	//前や次へ遷移する際は初期化する
	}
}
