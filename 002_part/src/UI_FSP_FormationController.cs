/*
 * Builds the pages of one formation category in a scrolling grid and keeps a page indicator and a
 * receiver informed. Init creates a root plus a UI_FSP_Formation preview for each formation, lays
 * them out, initialises the page UI and jumps the scroll panel to the default page. After that,
 * Update follows the scroll position each frame and OnPageChange handles arrow requests. In both
 * cases the receiver gets OnChangePage with the formation id now shown. Field clicks are passed on
 * as OnSelectedFormation.
 */
using UnityEngine;

public class UI_FSP_FormationController : MonoBehaviour
{
		/// <summary>
		/// Used both to build the pages and to map page indices back to formation ids, so it must
		/// stay the category passed to Init.
		/// </summary>
		int				category		= 1;	// フォーメーション分類.
	
		GameObject		message_receiver;

		GameObject		go_grid;
		UIGrid			grid;
		FittingScrollPanel		formation_page_changer;
		UIPanel			scroll_panel;
		GameObject		go_page_ui;
		UI_FSP_PageUiManager		page_ui;

		GameObject[]	gos_formation_root;

		/// <summary>
		/// Update does nothing until Init has finished.
		/// </summary>
		bool			is_init	= false;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if(is_init && null != formation_page_changer)
		{
			// PageSet receives the scroller's page every frame, and the receiver is told only when
			// PageSet returns true.
			int	page_index	= formation_page_changer.GetPageIndex();
			if(null != page_ui)
			{
				if(page_ui.PageSet(page_index))
				{
					UI_formation_datas.s_formation_data[]	all_category_dat	= UI_formation_datas.get_category_datas(category);
					int	page_idx	= page_ui.now_page_index;
					// now_page_index must lie within this category's data; an index past its
					// length throws here.
					int	disp_form_id	= all_category_dat[page_idx].formation_id;
					
					// フォーメーション名更新処理.
					if (null != message_receiver)
					{
						message_receiver.SendMessage("OnChangePage", disp_form_id);
					}
				}
			}
		}

	}

	// フォーメーションページの初期化.
	public void	Init(GameObject _message_receiver, int _category, int _default_page = 0)
	{
		message_receiver	= _message_receiver;
		category			= _category;

		// scroll_panel用オブジェクトの初期化と格納.
			GameObject	go_scroll_panel	= null;
			// Missing children leave the matching fields null, and the later steps that need them
			// are skipped.
			Transform	tr				= this.transform.Find("ScrollPanel/Grid");
			if (null != tr)
			{
				go_grid	= tr.gameObject;
			}
			if (null != go_grid)
			{
				grid	= go_grid.GetComponent<UIGrid>();
			}
			tr				= this.transform.Find("ScrollPanel");
			if (null != tr)
			{
				go_scroll_panel	= tr.gameObject;
			}
			if (null != go_scroll_panel)
			{
				formation_page_changer	= go_scroll_panel.GetComponent<FittingScrollPanel>();
				scroll_panel	= go_scroll_panel.GetComponent<UIPanel>();
			}

		// ページ送りボタンの初期化と格納.
			tr				= this.transform.Find("Page_UI");
			if (null != tr)
			{
				go_page_ui	= tr.gameObject;
			}
			if (null != go_page_ui)
			{
				page_ui	= go_page_ui.GetComponent<UI_FSP_PageUiManager>();
			}

		// フォーメーション背景配置.
		UI_formation_datas.s_formation_data[]	category_dat	= UI_formation_datas.get_category_datas(category);

		gos_formation_root	= new GameObject[category_dat.Length];

		GameObject		formation_obj	= null;
		for(int i = 0; i < category_dat.Length; ++i)
		{
			if(null != go_grid)
			{
				gos_formation_root[i]	=
					new GameObject((i + 1).ToString("D3"));
				gos_formation_root[i].transform.parent	= go_grid.transform;
				// Each page root is shrunk to 70% in x and y and put on layer 8.
				gos_formation_root[i].transform.localScale	
					= new Vector3(0.7f, 0.7f, 1.0f);
				gos_formation_root[i].transform.localPosition	= Vector3.zero;
				gos_formation_root[i].layer	= 8;
					
				formation_obj					= NGUITools.AddChild(gos_formation_root[i], Resources.Load("Prefabs/UI_Parts/FormationSelectPopup/UI_FSP_Formation") as GameObject);
				if (null != formation_obj)
				{
					formation_obj.transform.localPosition	= Vector3.zero;
					formation_obj.transform.localScale		= Vector3.one;

					int	_formation_id	= category_dat[i].formation_id;
					// Copies position_01 through position_11 into the eleven-slot array, which
					// UI_FSP_Formation.Init walks in order.
					UI_formation_datas.s_position_data[]	pos_dat	= new UI_formation_datas.s_position_data[11];
					

					pos_dat[0] = category_dat[i].position_01;
					pos_dat[1] = category_dat[i].position_02;
					pos_dat[2] = category_dat[i].position_03;
					pos_dat[3] = category_dat[i].position_04;
					pos_dat[4] = category_dat[i].position_05;
					pos_dat[5] = category_dat[i].position_06;
					pos_dat[6] = category_dat[i].position_07;
					pos_dat[7] = category_dat[i].position_08;
					pos_dat[8] = category_dat[i].position_09;
					pos_dat[9] = category_dat[i].position_10;
					pos_dat[10] = category_dat[i].position_11;

					UI_FSP_Formation	_fsp_formation	= formation_obj.GetComponent<UI_FSP_Formation>();
					// This controller becomes the click receiver, so a field click arrives at
					// OnClickField below.
					_fsp_formation.Init(_formation_id, this.gameObject, "OnClickField", pos_dat);
				}
			}
		}

		// Gridに設定したプレハブの再配置を行う.
		if ( null != grid)
		{
			// Requests a relayout of all the page roots added above.
			grid.repositionNow = true;
		}

		// 指定した値でページ初期化.
		if(null != page_ui)
		{
			page_ui.Init(this.gameObject, category_dat.Length, _default_page);
		}

		// ここでデフォルトの位置に移動させてから初期化する必要がある.
		if(null != grid && null != scroll_panel)
		{
			float width	= grid.cellWidth;

			Vector3 pos	= scroll_panel.gameObject.transform.localPosition;
			// Panel and clip move by the same amount in opposite directions; e.g. cellWidth 600
			// and page 2 give x=-1200 and clip x=1200, which shows the third page.
			pos.x = -1 * (width * _default_page);
			scroll_panel.gameObject.transform.localPosition = pos;

			Vector4 clip = scroll_panel.clipRange;
			clip.x = width * _default_page;
			scroll_panel.clipRange = clip;
		}

		// Set last, so Update never reads a half-built state.
		is_init = true;
	}

	// フォーメーションが選択された.
	void OnClickField(int selected_formation_id)
	{
		if( null != message_receiver)
		{
			// Passes the id on under a different message name, OnSelectedFormation, which
			// SeqFormationSelect defines.
			message_receiver.SendMessage("OnSelectedFormation", selected_formation_id);
		}
	}


	// ページ変更要求.
	void OnPageChange(UI_FSP_PageUiManager.E_DIRECTION _direction)
	{
		// 変更可能かチェック.
		if(null != formation_page_changer)
		{
			// changng page
			if (
					formation_page_changer.ChangePage(
						(
							(
								(UI_FSP_PageUiManager.E_DIRECTION.LEFT == _direction)
								? (FittingScrollPanel.E_DIRECTION.LEFT)
								: (FittingScrollPanel.E_DIRECTION.RIGHT)
							)
						)
					)
				)
			{
				// The page indicator moves only after the scroller accepts the change, and the
				// receiver is told only when the indicator also accepts it.
				if(null != page_ui)
				{
					if(page_ui.PageChange(_direction))
					{
						UI_formation_datas.s_formation_data[]	all_category_dat	= UI_formation_datas.get_category_datas(category);
						int	page_idx	= page_ui.now_page_index;
						int	disp_form_id	= all_category_dat[page_idx].formation_id;

						// フォーメーション名更新処理.
						if (null != message_receiver)
						{
							message_receiver.SendMessage("OnChangePage", disp_form_id);
						}
					}
				}
			}
		}

	}

	// 今表示されているフォーメーションIDを返す.
	public int	GetNowFormationId()
	{
		// Returns -1 without a page UI; callers treat a negative value as no selection.
		int		disp_form_id	= -1;
		UI_formation_datas.s_formation_data[]	all_category_dat	= UI_formation_datas.get_category_datas(category);
		if (null != page_ui)
		{
			disp_form_id	= all_category_dat[page_ui.now_page_index].formation_id;
		}
		return disp_form_id;
	}
}
