/*
 * Popup that shows an optional downloaded banner above two text labels inside a scroll panel. Both
 * Init overloads start SetContents by name, and OnDestroy stops it by that name. SetContents
 * downloads and creates the banner when banner_id is 0 or more, then waits until its data is
 * ready. It stacks the banner, label_1 (when not empty) and label_2 downward with space between
 * them, shrinks the scroll bar and clip area when the content is shorter than the panel, and
 * resizes the popup. Awake routes the device back button to close.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_event_detail_banner_2text : SeqPopup
{
	[SerializeField]
	GameObject go_contents_root;

	[SerializeField]
	GameObject go_banner_root;

	[SerializeField]
	UILabel label_1;

	[SerializeField]
	UILabel label_2;

	[SerializeField]
	Transform contents_scroll_bar_root;

	[SerializeField]
	Transform contents_scroll_bar_back;

	[SerializeField]
	Transform contents_scroll_bar_fore;

	[SerializeField]
	Transform contents_scroll_panel;

	[SerializeField]
	UIPanel contents_ui_panel;

	/// <summary>
	/// Gap added below the banner and below label_1 when stacking.
	/// </summary>
	public float space = 0;

	/// <summary>
	/// A negative value means no banner is downloaded or shown.
	/// </summary>
	public int banner_id = -1;
	public string text_1 = string.Empty;
	public string text_2 = string.Empty;

	void Awake () {
		canReturnByHWButton = true;
		
		#region 戻るシーケンスタグ名
		back_sequence = string.Empty;
		#endregion
		
		#region 端末の戻るボタンを押した時
		on_back_button = OnClickClose;
		#endregion
	}
	
	public void Init()
	{
		// The coroutine is started by string so that StopCoroutine("SetContents") in OnDestroy can
		// stop it.
		StartCoroutine("SetContents");
	}

	public void Init(int _banner_id, string _text_1, string _text_2 = "")
	{
		banner_id = _banner_id;	
		text_1 = _text_1;
		text_2 = _text_2;
		
		StartCoroutine("SetContents");
	}
	
	private IEnumerator SetContents()
	{
		GameObject go_banner = null;

		if( 0 <= banner_id )
		{
			BannerManager.Instance.StartDownload(new int[]{ banner_id });

			while( BannerManager.Instance.isLoading() == true )
			{
				yield return null;
			}

			go_banner = BannerManager.Instance.CreateBannerSprite( banner_id, go_banner_root, Vector3.zero, Vector3.zero, null );

			UISprite sp = go_banner.GetComponent<UISprite>();
			
			Vector3 t = sp.transform.localPosition;
			float _y = t.y;

			if( null != sp )
			{
				// A top pivot anchors the sprite by its top edge; the y read before the pivot
				// change is restored at 533, so the top edge sits at the original y.
				sp.pivot = UIWidget.Pivot.Top;
			}

			sp.transform.localPosition = new Vector3( sp.transform.localPosition.x, _y, sp.transform.localPosition.z );
			
			// This waits until the data is ready.
			while( BannerManager.Instance.isReadyData( banner_id ) == false )
			{
				yield return null;
			}
			// One more frame is waited after the data reports ready.
			yield return null;
		}
		
		label_1.text = text_1;
		label_2.text = text_2;
		
		// Running downward offset. With a banner 100 high, space 10 and label_1 40 high, label_1
		// sits at y -110 and label_2 at y -160.
		float totalHeight = 0;

		Bounds contents_bounds;

		if( null != go_banner )
		{
			contents_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_banner_root.transform, go_banner.transform);
			totalHeight += contents_bounds.size.y;
			totalHeight += space;
		}

		// An empty label_1 takes no room, so label_2 moves up into its place.
		if( false == string.IsNullOrEmpty( label_1.text ) )
		{
			{
				Vector3 pos = label_1.transform.localPosition;
				pos.y = -totalHeight;
				label_1.transform.localPosition = pos;
			}

			contents_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_1.transform );
			totalHeight += contents_bounds.size.y;
			totalHeight += space;
		}

		{
			Vector3 pos = label_2.transform.localPosition;
			pos.y = -totalHeight;
			label_2.transform.localPosition = pos;
		}
		contents_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_2.transform );
		totalHeight += contents_bounds.size.y;

		// The collider is fitted to every widget under the contents root, so its height is the
		// total content height.
		NGUITools.AddWidgetCollider( go_contents_root );

		BoxCollider collider = go_contents_root.GetComponent<BoxCollider>();
		float contents_height = collider.size.y;

		// Only shorter content is adjusted. For a height of 190 and a clip height of 300, the
		// height becomes 200, the bar and panel move to y 100, and the clip area becomes 200 high,
		// centred at -100.
		if( contents_height < contents_ui_panel.clipRange.w )
		{
			contents_height += 10;
			contents_scroll_bar_root.localPosition = new Vector3( contents_scroll_bar_root.localPosition.x, contents_height / 2.0f, contents_scroll_bar_root.localPosition.z );
			contents_scroll_bar_back.localScale = new Vector3( contents_scroll_bar_back.localScale.x, contents_height, contents_scroll_bar_back.localScale.z );
			contents_scroll_bar_fore.localScale = new Vector3( contents_scroll_bar_back.localScale.x, contents_height, contents_scroll_bar_back.localScale.z );
			contents_scroll_panel.localPosition = new Vector3( contents_scroll_panel.localPosition.x, contents_height / 2.0f, contents_scroll_panel.localPosition.z );
			contents_ui_panel.clipRange = new Vector4( contents_ui_panel.clipRange.x, -(contents_height / 2.0f ), contents_ui_panel.clipRange.z, contents_height );
		}
		
		this.GetComponent<ResizePopup>().SizeToFit();
	}

	private void OnClickClose()
	{
		// Repeated close requests while already closing are ignored.
		if (IsClosing == true)
		{
			return;
		}

		Close();
	}
	
	private void OnDestroy()
	{
		base.OnDestroy();
		StopCoroutine("SetContents");
	}
}
