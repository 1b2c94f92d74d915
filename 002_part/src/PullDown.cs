/*
 * Shows a dropdown selector whose closed state is a label framed by center, left and right parts
 * plus a button, sized from the widest entry name or a fixed width. Init stores the entries and
 * callbacks and lays out the frame; touching the button opens a PulldownWindow instance from a
 * prefab, scrolled toward the current entry. Choosing a row updates the label through
 * ChangeCurrent, reports the entry's contents_id and destroys the window. The is_pulldown_opened
 * flag and the pulldownWindow reference tie opening and closing together, and closePulldown always
 * re-enables the buttons.
 */
using UnityEngine;

public class PullDown : MonoBehaviour
{

	public struct CONTENTS_DATA
	{
		public int	contents_id;

		public string	contents_name;

	}

	private const	int		CONTENTS_MAX_WIDTH	= 450;
	private const	float	DEFAULT_FONT_WIDTH	= 28f;

	private CONTENTS_DATA[]	contents;

	private	string[]	names;

	private	int			current_index;

	private	bool		is_pulldown_opened;
	public	int			CurrentIndex{ get{ return current_index; } }
	public	bool		IsPulldownOpened{ get{ return is_pulldown_opened; } }

	private	bool		is_cancelable;
	private	bool		is_entryform_clickable;

	private	bool		is_arrow_erase_at_scroll_end;

	private	int			show_contents_line;

	private	float	max_label_width;


	[SerializeField]
	private	UILabel		label;
	[SerializeField]
	private	Transform	ui_parts_center;
	[SerializeField]
	private	Transform	ui_parts_left;
	[SerializeField]
	private	Transform	ui_parts_right;
	[SerializeField]
	private	GameObject	button;
	[SerializeField]
	private	GameObject	button_entryform;

	[SerializeField]
	private	GameObject	pulldownWindowPrefab;

	private	System.Action	onOpened;
	private	System.Action	onClosed;
	private	System.Action<int>	onSelected;
	private	System.Action	onCanceled;

	private	GameObject	pulldownWindow;


	public	void Init(
		CONTENTS_DATA[] _contents,
		int _default_index,
		int _contents_fix_width = 0,
		int _show_contents_line = 0,
		System.Action _onOpened = null,
		System.Action<int> _onSelected = null,
		System.Action _onClosed = null,
		System.Action _onCanceled = null,
		bool _is_cancelable = false,
		bool _is_entryform_clickable = false,
		bool _is_arrow_erase_at_scroll_end = false
	)
	{
		contents				= _contents;
		show_contents_line		= _show_contents_line;

		onOpened	= _onOpened;
		onSelected	= _onSelected;
		onClosed	= _onClosed;
		onCanceled	= _onCanceled;

		is_cancelable			= _is_cancelable;
		is_entryform_clickable	= _is_entryform_clickable;

		is_arrow_erase_at_scroll_end = _is_arrow_erase_at_scroll_end;

		names					= new string[contents.Length];
		for( int i = 0; i < contents.Length; i++ )	names[i] = contents[i].contents_name;

		// The label scale is reset to the default font width first so the widths measured below
		// are taken at one common scale.
		label.transform.localScale	= new Vector3( DEFAULT_FONT_WIDTH, label.transform.localScale.y, label.transform.localScale.z );

		if( contents != null && 0 < contents.Length )
		{
			// A default index at or past the entry count falls back to the first entry.
			current_index		= ( _default_index >= contents.Length )? 0 : _default_index;

			// A positive fixed width is capped at 450, so 600 gives 450; zero or less leaves 0 and
			// makes the loop below measure every name instead.
			max_label_width		= ( 0 >= _contents_fix_width )? 0f : Mathf.Min( CONTENTS_MAX_WIDTH, _contents_fix_width );
			if( 0f >= max_label_width )
			{
				for( int i = 0; i < contents.Length; i++ )
				{
					label.text			= contents[i].contents_name;
					// The measured width is the label's relative size times its x scale, capped at
					// 450, and the largest over all names is kept.
					float	label_width	= label.relativeSize.x * label.transform.localScale.x;
					if( max_label_width	< label_width )
					{
						max_label_width	= Mathf.Min( CONTENTS_MAX_WIDTH, label_width );

					}

				}

			}
			label.text			= contents[current_index].contents_name;
			UI_PDP_Utils.SetUILabelWidth( label, max_label_width );

			// The frame is 24 wider than the label; with a label width of 200 the center is scaled
			// to 224 and the left part moves 112 left while the right part and button move 112
			// right, relative to where they already are.
			float	width		= max_label_width + 24f;
			ui_parts_center.localScale	= new Vector3( width, ui_parts_center.localScale.y, ui_parts_center.localScale.z );
			ui_parts_left.SetLocalPositionX( ui_parts_left.localPosition.x - ( width / 2f ));
			ui_parts_right.SetLocalPositionX( ui_parts_right.localPosition.x + ( width / 2f ));
			button.transform.SetLocalPositionX( button.transform.localPosition.x + ( width / 2f ));

			if( is_entryform_clickable )
			{
				button_entryform.GetComponent<BoxCollider>().enabled	= true;
				NGUITools.AddWidgetCollider( button_entryform );
			}
			else	button_entryform.GetComponent<BoxCollider>().enabled	= false;

		}

	}

	public	void ChangeCurrent( int _default_index )
	{
		// Indexes at or past the entry count are ignored and leave the current selection as it
		// was.
		if( contents != null && 0 < contents.Length && _default_index < contents.Length )
		{
			current_index		= _default_index;
			label.transform.localScale	= new Vector3( DEFAULT_FONT_WIDTH, label.transform.localScale.y, label.transform.localScale.z );

			label.text			= contents[_default_index].contents_name;
			UI_PDP_Utils.SetUILabelWidth( label, max_label_width );

		}

	}


	public	void CancelPulldown()
	{
		closePulldown();

		if( null != onCanceled )
		{
			onCanceled();
		}

	}

	public	void ActiveButton( bool active )
	{
		button.GetComponent<SwitchableButton>().isEnabled			= active;

		if( is_entryform_clickable )
		button_entryform.GetComponent<SwitchableButton>().isEnabled	= active;

	}


	private	void TouchPulldownButton()
	{
		// Touches are ignored while SequenceManager reports a change in progress.
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}

		if( is_pulldown_opened )
		{
			// An open list can only be closed by the button when it is cancelable; otherwise the
			// button was disabled when the list opened.
			if( is_cancelable )
			{
				CancelPulldown();
			}
		}
		else
		{
			openPulldown();
		}

	}
	
	private	void openPulldown()
	{
		is_pulldown_opened		= true;

		if( !is_cancelable )	ActiveButton( false );

		pulldownWindow	= SequenceManager.Instance.AddUIObject( pulldownWindowPrefab );
		try
		{
			pulldownWindow.transform.parent	= label.transform.parent;

			// This offset is read before the window is moved, so it uses the prefab's own local
			// position and contents root.
			Vector3	pos	= label.transform.localPosition - ( pulldownWindow.GetComponent<PulldownWindow>().transform.localPosition + pulldownWindow.GetComponent<PulldownWindow>().trContentsRoot.localPosition );

			pulldownWindow.transform.localPosition	= new Vector3( 0f, 0f, -1f );

			PulldownWindow	pulldown_window	= pulldownWindow.GetComponent<PulldownWindow>();
			float	height	= label.transform.parent.Find( "Center" ).transform.localScale.y;
			// The list is placed 2.85 times the frame height below the label and made as wide as
			// the frame plus 24.
			pulldown_window.Init( names, onSelectedPulldown, new Vector3( pos.x, pos.y - ( height * 2.85f ), 0f ), show_contents_line, label.transform.parent.Find( "Center" ).transform.localScale.x + 24f, is_arrow_erase_at_scroll_end );

			// The scroll limit is the full list height minus the visible clip height; with cell
			// height 40, 10 entries and a clip of 200 the limit is 200, so index 3 scrolls by 120
			// while index 8 would need 320 and stops at 200.
			float	y_pos_limit				= pulldown_window.grid.GetComponent<UIGrid>().cellHeight * contents.Length - pulldown_window.scroll_panel.clipRange.w;
			if( pulldown_window.grid.GetComponent<UIGrid>().cellHeight * current_index < y_pos_limit )
			{
				pulldown_window.grid.transform.localPosition	= new Vector3( pulldown_window.grid.transform.localPosition.x, pulldown_window.grid.transform.localPosition.y + ( pulldown_window.grid.GetComponent<UIGrid>().cellHeight * current_index ), pulldown_window.grid.transform.localPosition.z );
			}
			else
			{
				pulldown_window.grid.transform.localPosition	= new Vector3( pulldown_window.grid.transform.localPosition.x, pulldown_window.grid.transform.localPosition.y + y_pos_limit, pulldown_window.grid.transform.localPosition.z );
			}

			if( null != onOpened )
			{
				onOpened();
			}

		}
		catch( UnityException )
		{
			// If Unity throws during setup, the partly built window is closed and the buttons are
			// re-enabled.
			closePulldown();
		}

	}

	private	void onSelectedPulldown( int state )
	{
		ChangeCurrent( state );

		if( null != onSelected )
		{
			// The caller receives the entry's contents_id, not the row index the window passed in.
			onSelected( contents[current_index].contents_id );
		}

		closePulldown();

	}

	private	void closePulldown()
	{
		is_pulldown_opened		= false;

		ActiveButton( true );

		if( pulldownWindow != null )
		{
			MonoBehaviour.Destroy( pulldownWindow );
			pulldownWindow			= null;

			// onClosed fires only when a window actually existed, so a cancel reports onClosed
			// before onCanceled.
			if( null != onClosed )
			{
				onClosed();
			}

		}

	}

}
