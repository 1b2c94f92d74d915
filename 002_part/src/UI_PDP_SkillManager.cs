/*
 * Fills a list of skill panels from an array of skill parameters. Awake sets the mode from
 * make_panel_at_init: either it collects the panels already placed as children, or it leaves the
 * list empty so that Init builds panels from a prefab. Init can also give every panel the same
 * scrolling-text setup, sized to the longest skill text.
 */
using UnityEngine;

public class UI_PDP_SkillManager : MonoBehaviour
{
	// ========================================
	public bool make_panel_at_init;

	// ========================================
	private UI_PDP_SkillPanelController[] panels;
	private UIGrid grid;

	/// <summary>
	/// Panels built at Init get this x position, and a y position of this y value times their
	/// index.
	/// </summary>
	public float banner_offset_pos_x = -246;
	public float banner_offset_pos_y = -74;

	// ========================================
	public struct s_skill_parameter
	{
		public string								name;
		public string								text;
		public int									level;
		public int									level_max;
		public int									icon_id;
		public UI_PDP_SkillPanelController.KIND		panel_kind;
		
		public bool									is_deletable;
		public bool									is_inherited;

		/// <summary>
		/// show_detail_btn, with_mask, clicked_cb and clicked_cb_param are only applied to panels
		/// built from the prefab. Existing panels always get false for the detail button.
		/// </summary>
		public bool show_detail_btn;
		public bool with_mask;
		public System.Action<UI_PDP_SkillPanelController.KIND, int> clicked_cb;
		public int clicked_cb_param;
		
		public s_skill_parameter( 
		                         string _name,
		                         string _text,
		                         int _level,
		                         int _level_max,
		                         UI_PDP_SkillPanelController.KIND _panel_kind,
		                         int _icon_id,
		                         bool _is_deletable,
		                         bool _is_inherited,
		                         bool _show_detail_btn = false,
		                         bool _with_mask = false,
		                         System.Action<UI_PDP_SkillPanelController.KIND, int> _clicked_cb = null,
		                         int _clicked_cb_param = -1)
		{
			this.name = _name;
			this.text = _text;
			this.level = _level;
			this.level_max = _level_max;
			this.panel_kind = _panel_kind;
			this.icon_id = _icon_id;
			this.is_inherited = _is_inherited;
			this.is_deletable = _is_deletable;

			this.show_detail_btn = _show_detail_btn;
			this.with_mask = _with_mask;
			this.clicked_cb = _clicked_cb;
			this.clicked_cb_param = _clicked_cb_param;
		}
		
		
		
	};
	
	// ========================================
	void Awake()
	{
		// With make_panel_at_init unset, the existing child panels are gathered in hierarchy order
		// and filled in that order. With it set, panels stays null, which sends Init down the
		// building path.
		grid = this.gameObject.GetComponent<UIGrid>();

		if( ! this.make_panel_at_init )
		{
			this.panels = transform.GetComponentsInChildren<UI_PDP_SkillPanelController>();
		}
		else
		{
			if( null != grid )
			{
				// Disabling the grid keeps it from rearranging the panels that Init positions by
				// hand.
				grid.enabled = false;
			}
		}
	}
	
	// ========================================
	public void Init(
		s_skill_parameter[] param,
		GameObject _message_receiver,
		bool _use_ticker = false)
	{
		LabelTicker.PARAMETERS ticker_param = null;
		// One ticker setup is shared by all panels. Its left stop is based on the longest text,
		// e.g. 10 characters gives -40 - 10 × 17 = -210. If every text is empty, no ticker setup
		// is made.
		if( _use_ticker == true )
		{
			int max_length = 0;
			foreach( var p in param )
			{
				if( max_length < p.text.Length ) { max_length = p.text.Length; }
			}
			if( 0 < max_length )
			{
				ticker_param = new LabelTicker.PARAMETERS();
				ticker_param.right_pos_x = 600.0f;
				ticker_param.left_pos_x = -40.0f - ( max_length * 17.0f ) ;
				ticker_param.delay_on_start = 2.0f;
			}
		}

	
		if( null != this.panels )
		{

			int i;
			// Only as many panels as there are both parameters and panels get filled. Extra
			// parameters are dropped and extra panels are hidden below.
			for( i= 0; i < param.Length && i < panels.Length; i++ )
			{
				this.panels[i].Init(
					param[i].panel_kind,
					param[i].name,
					param[i].text,
					param[i].level,
					param[i].level_max,
					param[i].icon_id,
					param[i].is_deletable,
					param[i].is_inherited,
					_message_receiver,
					false,
					ticker_param
					);
			}

			for( ; i < panels.Length; i++ )
			{
				panels[i].gameObject.SetActive( false );
			}


		} 
		else if( make_panel_at_init )
		{
			// All existing children are removed first, so each Init call rebuilds the list from
			// scratch.
			UI_PDP_Utils.DeleteChildren( this.gameObject, false );
			for( int i = 0; i < param.Length; i++  )
			{
				GameObject root = new GameObject();
				root.transform.parent = this.gameObject.transform;

				// Containers are named by one-based index with two digits: "01", "02", and so on.
				root.name = ( i + 1 ).ToString("D2");
				root.transform.parent = root.transform;
				root.transform.localScale = Vector3.one;
				root.transform.localPosition = Vector3.zero;
				
				//---------------------------------
				// 汎用スキルパネルの生成
				//---------------------------------
				root = NGUITools.AddChild( root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject );

				// Panels are stacked by index: with the default offsets, index 2 sits at x -246, y
				// -148.
				Vector3 pos = root.transform.localPosition;
				pos.x = this.banner_offset_pos_x;
				pos.y = this.banner_offset_pos_y * i;
				root.transform.localPosition = pos;

				UI_PDP_SkillPanelController panel =  root.transform.GetComponentInChildren<UI_PDP_SkillPanelController>();
				panel.Init(
					param[i].panel_kind,
					param[i].name,
					param[i].text,
					param[i].level,
					param[i].level_max,
					param[i].icon_id,
					param[i].is_deletable,
					param[i].is_inherited,
					_message_receiver,
					param[i].show_detail_btn,
					ticker_param
					);
				panel.SetMask( param[i].with_mask );
				panel.SetClickedCallBack( param[i].clicked_cb, param[i].clicked_cb_param );
			}
		
		}
	}
	// ========================================






}
