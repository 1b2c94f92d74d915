/*
 * Places copies of a marker prefab along a scroll bar at heights given as ratios of the bar's
 * height, and keeps them visible only while the bar background is active. Init reuses earlier
 * copies before adding new ones and hides any left over, so markers are pooled rather than
 * destroyed. Update watches the bar background and toggles the shared parts root when its active
 * state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollBarAttentioner : MonoBehaviour
{	
	[SerializeField]
	private	int identifier;

	public	GameObject attentioner_parts;
	
	[SerializeField]
	private	GameObject bar_background_sprite;
	[SerializeField]
	private	GameObject parts_root;
	private	float bar_height;
		
	private	bool showing_bar;
	
	private	List<GameObject> parts_objects	= new List<GameObject>();
	
	public	int Identifier {
		
		get {
			
			return identifier;
		}
	}

	void Start()
	{
		// The bar height is read once at Start, and Init uses it to turn ratios into positions.
		if( null != bar_background_sprite )	bar_height	= bar_background_sprite.transform.localScale.y;
	}
	
	void Update()
	{
		// Nothing is toggled until Init has created at least one marker.
		if( null != parts_objects && 0 < parts_objects.Count )
		{
			if( showing_bar  &&  !bar_background_sprite.activeInHierarchy )
			{
				parts_root.SetActive( false );
				showing_bar 	= false;
				
			}
			else if( !showing_bar  &&  bar_background_sprite.activeInHierarchy )
			{
				parts_root.SetActive( true );
				showing_bar 	= true;
				
			}
			
		}
		
	}
	

	public	void Init( float[] y_positions, System.Action<GameObject> set_anim_initial_value = null )
	{
		if( null != attentioner_parts  &&  null != parts_root )
		{
			int	cnt	= 0;
			foreach( float y in y_positions )
			{
				float	start_y_pos_by_ratio	= y;
				
				if( cnt >= parts_objects.Count )
				{
					GameObject	obj	= NGUITools.AddChild( parts_root, attentioner_parts );
					if( null != obj )
					{
						Vector3	pos		= obj.transform.localPosition;
						// Ratios map downward from the bar's origin; a ratio of 0.25 on a bar 400
						// high gives y = -100.
						pos.y			= bar_height * -start_y_pos_by_ratio;
						obj.transform.localPosition	= pos;
						
						parts_objects.Add( obj );
						
						if( null != set_anim_initial_value )	set_anim_initial_value( obj );
						
					}
					
				}
				else
				{
					GameObject	obj	= parts_objects[cnt];
					if( null != obj )
					{
						Vector3	pos		= obj.transform.localPosition;
						pos.y			= bar_height * -start_y_pos_by_ratio;
						obj.transform.localPosition	= pos;
						
						if( null != set_anim_initial_value )	set_anim_initial_value( obj );						
						obj.SetActive( true );
						
					}
					
				}
				
				cnt++;
				
			}
			
			//	Hideする
			for( int i=cnt; i<parts_objects.Count; i++ )
			{
				parts_objects[i].SetActive( false );
				
			}
			
		}
		
	}
	
}
