/*
 * A single tab button that stores its index and a callback from Init, and can have its label text
 * set. OnPushed passes the stored index to that callback, and does nothing if no callback was
 * given.
 */
using UnityEngine;

public class TabController : MonoBehaviour {

	private System.Action<int> on_pushed;

	private int tab_index;

	//--------------------------------------------------------------------------------
	// 公開コンポーネント
	//--------------------------------------------------------------------------------
	public UILabel label_title;

	//================================================================================
	// メソッド
	//================================================================================

	//--------------------------------------------------------------------------------
	// 公開メソッド
	//--------------------------------------------------------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_tab_index">Tab index.</param>
	/// <param name="_on_pushed">On pushed.</param>
	public void Init( int _tab_index, System.Action<int> _on_pushed  ) {
		// This index is what gets reported on push. TabManager supplies the configured id here.
		tab_index = _tab_index;
		on_pushed = _on_pushed;
	}

	/// <summary>
	/// ラベルの設定
	/// </summary>
	/// <param name="_title">Title.</param>
	public void SetTitle( string _title) {
		// A UILabel must be assigned in label_title, or this line fails.
		label_title.text = _title;
	}

	//--------------------------------------------------------------------------------
	// コンポーネント紐づけて処理
	//--------------------------------------------------------------------------------
	private void OnPushed() {
		if( null != on_pushed) {
			// The index stored by the last Init call is reported.
			on_pushed( tab_index );
		}
	}
}
