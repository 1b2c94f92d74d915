/*
 * A group of tabs configured through the inspector array. Init wires every TabController to report
 * its configured id through one shared callback, then selects the default tab. ChangeTab brings
 * the chosen tab forward in z and shows it at full colour. Every other tab is dimmed to gray,
 * including its "Line" widgets, which are tinted from TAB_LINE_COLOR. Entries with no GameObject
 * are skipped throughout.
 */
using UnityEngine;

public class TabManager : MonoBehaviour {

	private System.Action<int> on_pushed;

	//--------------------------------------------------------------------------------
	// 設定値
	//--------------------------------------------------------------------------------
	[System.Serializable]
	public struct tab_info {
		/// <summary>
		/// This value is sent to the callback when the tab is pushed. It can differ from the tab's
		/// array index.
		/// </summary>
		public int id;
		public GameObject tab;
	}

	public tab_info[] tabs;

	/// <summary>
	/// Line colours by array index. ChangeColor reads TAB_LINE_COLOR[i] for each tab, so there must
	/// be at least as many colours as tabs.
	/// </summary>
	public Color[] TAB_LINE_COLOR = new[] {
		new Color(    0f/255f, 128f/255f, 255f/255f ),
		new Color(	255f/255f, 150f/255f,   0f/255f	),
		new Color(	241f/255f, 255f/255f,   0f/255f	)
	};
	//================================================================================
	// メソッド
	//================================================================================

	//--------------------------------------------------------------------------------
	// 公開メソッド
	//--------------------------------------------------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_default_tab_index">デフォルトで選択するindex</param>
	/// <param name="_on_pushed">index指定したときの処理</param>
	public void Init( int _default_tab_index, System.Action<int> _on_pushed ) {
		on_pushed = _on_pushed;
		foreach( var s in tabs ) {
			if( null == s.tab) {
				continue;
			}
			var tc = s.tab.GetComponent<TabController>();
			if( null != tc) {
				// Tabs report through OnPushed here, so the current callback is read at push time.
				tc.Init( s.id, OnPushed );
			}
		}

		// The tab is chosen by array index, not by id.
		ChangeTab( _default_tab_index );
	}

	private void OnPushed( int _id ) {
		if( null != on_pushed ) {
			on_pushed( _id );
		}
	}

	//--------------------------------------------------------------------------------
	// タブ切り替え
	//--------------------------------------------------------------------------------
	/// <summary>
	/// タブ切り替え
	/// </summary>
	/// <param name="tab_index">0～2</param>
	public void ChangeTab( int tab_index ) {
		for( int i = 0; i < this.tabs.Length; i++){
			if( null == tabs[ i ].tab ) {
				continue;
			}
			if( i == tab_index ) {
				// With three tabs, the selected one gets z = -0.8, while the others get (i-3)·0.2,
				// which is -0.6, -0.4 or -0.2. The selected tab always sits at a lower z than all
				// the others.
				tabs[i].tab.transform.localPosition = new Vector3( 0f, 0f, (-tabs.Length - 1f) * 0.2f );
				//選択時はの黒を白にします
				ChangeColor( i, Color.white );
			} else {
				tabs[i].tab.transform.localPosition = new Vector3( 0f, 0f, (i-tabs.Length) * 0.2f);
				//非選択時は白を灰色に
				ChangeColor( i, Color.gray );
			}
		}
	}

	/// <summary>
	/// 色変え
	/// </summary>
	/// <param name="tab_index">タグのindex</param>
	/// <param name="color">Color.</param>
	private void ChangeColor(int tab_index, Color color) {
		if( null == tabs[ tab_index ].tab ) {
			return;
		}
		UIWidget[] components = tabs[tab_index].tab.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget c in components) {
			if ( c.name.Equals ("Line") ) {
				var col = TAB_LINE_COLOR[tab_index];
				// The line colour is scaled channel by channel. White leaves it unchanged, and
				// gray (0.5) halves its RGB.
				col.r *= color.r;
				col.g *= color.g;
				col.b *= color.b;
				col.a *= color.a;
				c.color = col;
			}else {
				// Every other widget in the tab, labels included, is set to plain white or gray.
				c.color = color;
			}
		}
	}
	//--------------------------------------------------------------------------------

	public void SetTabTitle( string[] titles) {
		for( int i = 0; i < this.tabs.Length; i++ ) {
			if( null == tabs[ i ].tab ) {
				continue;
			}
			var tc = tabs[ i ].tab.GetComponent<TabController>();
			// Tabs beyond the end of titles get an empty label. Each tab with a GameObject is
			// expected to carry a TabController.
			if( i < titles.Length ) {
				tc.SetTitle( titles[ i ] );
			} else {
				tc.SetTitle( string.Empty );
			}

		}
	}
}
