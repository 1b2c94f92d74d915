/*
 * Popup that lays out regulation rules as stacked banners. A flat Rule[] is drawn as AND banners,
 * filtered by IsRuleTypeEnable unless draw-all is set. Rule[][] groups are drawn as OR banners. An
 * LdbRegulation[] merges nation and club group tables and draws each regulation's OR groups in
 * turn, then a detail label for groups with id 1000 or above. Every layout stacks banners downward
 * while adding up totalHeight, then sizes the contents root's BoxCollider to that height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// NGUI
public class ui_popup_event_representative_rule_datail : OneButtonPopup
{
	/// <summary>
	/// コンテンツのルート
	/// </summary>
	public GameObject go_contents_root;
	public GameObject prefabOrRule;
	public GameObject prefabAndRule;

	/// <summary>
	/// OR条件テキスト
	/// </summary>
	public UILabel labelDetail;
	/// <summary>
	/// バナー間のスペース
	/// </summary>
	public float space;
	/// <summary>
	/// 詳細ルールの間のスペース
	/// </summary>
	public float detailSpace;
	private bool isDrawAll;

	#region //プレイヤー編成ページへ飛ぶ用
	public delegate void JumpPlayerHensei();
	/// <summary>
	/// TouchHenseiButton calls this before closing the popup, if it is set.
	/// </summary>
	public JumpPlayerHensei jumpPlayerHensei;
	#endregion

	void Awake()
	{
	}

	public void Init( LdbRegulation _reg, bool _isDrawAll = false)
	{
		// This forwards the regulation's rule groups to the Rule[][] overload.
		this.Init( _reg.rules, true );
	}

	public void Init(LdbRegulation[] _regs, string[] _titles=null, bool _isDrawAll = false)
	{
		List<LdbRegulation.Rule[][]> _list_rules = new List<LdbRegulation.Rule[][]>();
		// When a group id appears in more than one regulation, the first one wins and later ones
		// are skipped.
		Dictionary<int,LdbRegulation.NATION_GROUP> _nationTbl = new Dictionary<int, LdbRegulation.NATION_GROUP>();
		Dictionary<int,LdbRegulation.CLUB_GROUP> _clubTbl = new Dictionary<int, LdbRegulation.CLUB_GROUP>();
		foreach(LdbRegulation _reg in _regs)
		{
			_list_rules.Add( _reg.rules );
			foreach(int grp_id in _reg.nation_table.Keys)
			{
				if( _nationTbl.ContainsKey(grp_id) )
				{
					continue;
				}
				_nationTbl.Add(grp_id, _reg.nation_table[grp_id]);
			}
			foreach(int grp_id in _reg.club_table.Keys)
			{
				if( _clubTbl.ContainsKey(grp_id) )
				{
					continue;
				}
				_clubTbl.Add(grp_id, _reg.club_table[grp_id]);
			}
		}
		// Titles are passed only when there is more than one regulation and more than one title.
		// Otherwise no titles are drawn.
		StartCoroutine( SetOrContentsMulti( new List<LdbRegulation.Rule[][]>(_list_rules),_nationTbl, _clubTbl, (1 < _list_rules.Count && null != _titles && 1 < _titles.Length) ? _titles : null) );
	}

	public void Init( LdbRegulation.Rule[] _rules, bool _isDrawAll = false )
	{
		this.isDrawAll = _isDrawAll;
		StartCoroutine( SetAndContents(_rules) );
	}

	public void Init( LdbRegulation.Rule[][] _rules, bool _isDrawAll = false )
	{
		StartCoroutine( SetOrContents(_rules) );
	}
	
	private IEnumerator SetOrContents( LdbRegulation.Rule[][] _rules)
	{
		float totalHeight = 0f;
		totalHeight = this.setOrContents( _rules, null, null, totalHeight, null, false );
		
		BoxCollider collider = this.go_contents_root.GetComponent<BoxCollider>();
		// The collider spans the screen width and runs from the root's origin downward. For
		// example, a totalHeight of 400 puts its center at y -200.
		collider.size = new Vector3 (UiConfig.SCREEN_WIDTH , totalHeight , 1f);
		collider.center = new Vector3 (0f , -totalHeight*0.5f , 0f);
		
		yield return null;
	}

	private IEnumerator SetOrContentsMulti( List<LdbRegulation.Rule[][]> _list_rules, Dictionary<int,LdbRegulation.NATION_GROUP>nationTbl, Dictionary<int,LdbRegulation.CLUB_GROUP>clubTbl, string[] _titles = null)
	{
		float totalHeight = 0f;
		for (int i=0; i<_list_rules.Count; i++) 
		{
			// The running height is passed into each call so each group continues below the
			// previous one. Every group except the last gets a separator when there is more than
			// one group.
			totalHeight = this.setOrContents(_list_rules[i], nationTbl, clubTbl,
											 totalHeight,
											 (_titles!=null && i < _titles.Length) ? _titles[i] : null,
											 ( 1 < _list_rules.Count && i != _list_rules.Count-1 ) );
		}

		string label = string.Empty;
		foreach(int grp_id in nationTbl.Keys)
		{
			// Group ids below 1000 are skipped, so only ids of 1000 and above get a member list in
			// the detail label.
			if(1000 > grp_id)
			{
				continue;
			}
			label += "※"+nationTbl[grp_id].name +"\n は下記の国籍で構成されます。\n";
			LdbRegulation.NATION_GROUP valTbl = nationTbl[grp_id];
			foreach(int nation in valTbl.nations)
			{
				// Nation values are used as indexes into LdbNationality.country_name.
				label += LdbNationality.country_name[nation].name + "\n";
			}
			label += "\n";
		}
		foreach(int grp_id in clubTbl.Keys)
		{
			if(1000 > grp_id)
			{
				continue;
			}
			label += "※"+clubTbl[grp_id].name +"\n は下記のクラブで構成されます。\n";
			LdbRegulation.CLUB_GROUP valTbl = clubTbl[grp_id];
			foreach(string club in valTbl.clubs)
			{
				label += club + "\n";
			}
			label += "\n";
		}
		if(null != labelDetail && 0 < label.Length)
		{
			labelDetail.gameObject.SetActive(true);
			labelDetail.text = label;
			var pos = labelDetail.gameObject.transform.localPosition;
			// The detail label is placed below all the banners, and its height plus space is
			// added, so the collider covers it too.
			pos.y = -totalHeight;
			labelDetail.gameObject.transform.localPosition = pos;

			var bounds = NGUIMath.CalculateRelativeWidgetBounds( this.go_contents_root.transform , this.labelDetail.gameObject.transform );
			totalHeight += bounds.size.y;
			totalHeight += this.space;
		}
		
		BoxCollider collider = this.go_contents_root.GetComponent<BoxCollider>();
		collider.size = new Vector3 (UiConfig.SCREEN_WIDTH , totalHeight , 1f);
		collider.center = new Vector3 (0f , -totalHeight*0.5f , 0f);
		
		yield return null;
	}
	
	private float setOrContents( LdbRegulation.Rule[][] _rules
	                            ,Dictionary<int,LdbRegulation.NATION_GROUP> nationTbl
	                            ,Dictionary<int,LdbRegulation.CLUB_GROUP> clubTbl
	                            ,float _offset
	                            ,string _title = null
	                            ,bool _show_separator = false)
	{
		// locationYをメンバ変数にすると、多重起動時にうまくいかない。
		// この関数を高速に2回呼ぶと、1回目のforが終わる前に2回目が終わるため
		// 常に値がずれる。処理を変更するのがいやなので苦肉の策で...
		float totalHeight = _offset;
		// The layout starts from _offset. Each banner sits at -totalHeight and adds its height
		// plus space, and detailSpace is added once at the end. Example: offset 0, heights 150 and
		// 100, space 10 and detailSpace 30 give positions 0 and -160 and a return value of 290.
		if(null != this.go_contents_root && null != this.prefabOrRule)
		{
			// テーブルから作る
			for( int i = 0; i < _rules.Length; i++ )
			{
				var obj = NGUITools.AddChild( this.go_contents_root , this.prefabOrRule );
				if(null != obj)
				{
					var script = obj.GetComponent<EventRepresentativeOrRuleBanner>();
					// Only the last banner in a group gets the "any one of these" note and the
					// true flag, and only the first banner gets the title.
					script.Init( _rules[i] , nationTbl, clubTbl,
					            (_rules.Length-1 != i)? null : "※これらのうち、いずれか1つの\n\u3000編成にする事が条件となります",
					            (0==i)?_title : null,
					            (_rules.Length-1 == i)?true:false);
					
					// 位置を調整
					var pos = obj.transform.localPosition;
					pos.y = -totalHeight;
					obj.transform.localPosition = pos;
					
					var bounds = NGUIMath.CalculateRelativeWidgetBounds( this.go_contents_root.transform , obj.transform );
					totalHeight += bounds.size.y;
					totalHeight += this.space;
				}
			}
			totalHeight += this.detailSpace;
		}
		return totalHeight;
	}
	
	private IEnumerator SetAndContents(LdbRegulation.Rule[] _rules)
	{
		float totalHeight = 0f;
		if(null != this.go_contents_root && null != this.prefabAndRule)
		{
			for( int i = 0; i < _rules.Length; i++ )
			{
				// Unless draw-all is set, rules whose type fails IsRuleTypeEnable are skipped and
				// take no space.
				if( !isDrawAll && !IsRuleTypeEnable(_rules[i].type) )
				{
					continue;
				}
				var obj = NGUITools.AddChild( this.go_contents_root , this.prefabAndRule );
				if(null != obj)
				{
					var script = obj.GetComponent<EventRepresentativeRuleBanner>();
					script.Init( _rules[i] );
			
					// 位置を調整
					var pos = obj.transform.localPosition;
					pos.y = -totalHeight;
					obj.transform.localPosition = pos;

					var bounds = NGUIMath.CalculateRelativeWidgetBounds( this.go_contents_root.transform , obj.transform );
					totalHeight += bounds.size.y;
					totalHeight += this.space;
				}
			}
		}
		
		BoxCollider collider = this.go_contents_root.GetComponent<BoxCollider>();
		collider.size = new Vector3 (UiConfig.SCREEN_WIDTH , totalHeight, 1f);
		collider.center = new Vector3 (0f , -totalHeight*0.5f , 0f);
		
		
		yield return null;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void OnDestroy()
	{
		base.OnDestroy();

		this.StopCoroutine("SetContents");	// コルーチンを中断するには文字指定しないとならん
	}


	/// <summary>
	/// 条件タイプが有効な状態か?
	/// <param	int type>条件タイプ</param>
	/// </summary>
	private bool IsRuleTypeEnable( int type)
	{
		// Only rule types 1 and 9 count as enabled. Every other type returns false.
		bool isEnable = false;
		switch(type)
		{
		case 1: 
		case 9: 
			isEnable = true;
			break;
		}
		
		return isEnable;
	}

	/// <summary>
	/// ボタンを押して、プレイヤー編成ページに飛ばす
	/// </summary>
	public void TouchHenseiButton()
	{
		if (this.jumpPlayerHensei != null)
			this.jumpPlayerHensei();	// プレイヤー編成ページに飛ばす
		// The popup closes whether or not a jump callback was set.
		this.Close();
	}
}
