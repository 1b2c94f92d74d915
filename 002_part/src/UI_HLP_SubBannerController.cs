/*
 * Sizes a banner list's clip area and turns scrolling off when every banner fits; SetClipHeight
 * must run before SettingDragPanel, which reads the clip height.
 */
using UnityEngine;
using System;

/// サブバナー制御クラス 
public class UI_HLP_SubBannerController : MonoBehaviour
{
	public UIDraggablePanel	scroll_panel;
	public UIPanel			panel;
	public UIGrid			grid;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void	SetClipHeight()
	{
		if( null != panel )
		{
			BoxCollider old_col	= NGUITools.AddWidgetCollider( panel.gameObject );
			if( null != old_col )
			{
				Vector4 clip = panel.clipRange;
				clip.w = old_col.size.y;
				panel.clipRange = clip;

				old_col.enabled = false;
			}
		}
	}

	public void SettingDragPanel( int _banner_count )
	{
		if( null != panel
		 && null != scroll_panel
		 && null != grid
		)
		{
			float contents_hight = grid.cellHeight * Convert.ToSingle( _banner_count );

			// Three banners at cell height 100 total 300; within a 320 clip, dragging is turned
			// off.
			if( contents_hight <= panel.clipRange.w )
			{
				scroll_panel.enabled = false;
			}
		}
	}
}
