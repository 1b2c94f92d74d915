/*
 * Tracks readiness of the listed children in the parallel is_ready array and, once every entry is
 * true, adds a widget collider to this object.
 */
using UnityEngine;

public class ItemCollectEventDetailPopupContentsController : MonoBehaviour {

	public GameObject[] go_children = null;

	public bool[] is_ready = null;

	public void OnReadyChild( GameObject go_child ) {
		for( int i = 0; i < go_children.Length; ++i ) {
			if( go_children[ i ] == go_child ) {
				is_ready[ i ] = true;
				break;
			}
		}

		bool isAllReady = true;
		foreach( bool val in is_ready ) {
			if( !val ) {
				isAllReady = false;
				break;
			}
		}

		if( isAllReady ) {
			NGUITools.AddWidgetCollider( this.gameObject );
		}
	}
}
