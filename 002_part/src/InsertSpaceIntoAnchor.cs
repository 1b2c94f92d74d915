/*
 * Shifts the children of each UIAnchor child inward by the safe-area inset on that anchor's side,
 * plus additional_space. It runs once at Start and only when SafeArea reports an inset. Left and
 * right sides move horizontally, top sides move down and bottom sides move up. Center anchors and
 * non-anchor children are left alone.
 */
using UnityEngine;

public class InsertSpaceIntoAnchor : SafeArea {

	/// <summary>
	/// Extra margin added after the safe-area inset, always pushing inward; x is used for left and
	/// right sides, y for top and bottom.
	/// </summary>
	public Vector2 additional_space = Vector2.zero;
	void Start () {
		if( !ExistSafeArea ){
			return;
		}
		
		var sa_rect = GetSafeArea();
		
		// アンカー系を調整
		for (int i = 0; i < gameObject.transform.childCount; ++i) {
			UIAnchor anchor = gameObject.transform.GetChild(i).GetComponent<UIAnchor>();
			
			if (anchor != null) {
				
				// 調整量
				Vector2 adjust = Vector2.zero;
				
				switch (anchor.side) {

				case UIAnchor.Side.Top:
					adjust.y -= SafeArea.RangeFromTopToSafeArea;
					adjust.y -= additional_space.y;
					break;
				case UIAnchor.Side.TopLeft:
					adjust.x += sa_rect.x;
					adjust.y -= SafeArea.RangeFromTopToSafeArea;
					adjust.x +=  additional_space.x;
					adjust.y -= additional_space.y;
					break;
				case UIAnchor.Side.TopRight:
					// The right inset is the gap between the safe rect's right edge and the screen
					// width; with width 1000, x 40 and rect width 920 it is 40, so children move
					// 40 left.
					adjust.x -= Screen.width - (sa_rect.x + sa_rect.width);
					adjust.y -= SafeArea.RangeFromTopToSafeArea;
					adjust.x -=  additional_space.x;
					adjust.y -= additional_space.y;
					break;

				case UIAnchor.Side.Left:
					adjust.x += sa_rect.x;
					adjust.x +=  additional_space.x;
					break;
				case UIAnchor.Side.Right:
					adjust.x -= Screen.width - (sa_rect.x + sa_rect.width);
					adjust.x -=  additional_space.x;
					break;

				case UIAnchor.Side.Bottom:
					adjust.y += sa_rect.y;
					adjust.y +=  additional_space.y;
					break;
				case UIAnchor.Side.BottomLeft:
					adjust.x += sa_rect.x;
					adjust.y += sa_rect.y;
					adjust.x +=  additional_space.x;
					adjust.y +=  additional_space.y;
					break;
				case UIAnchor.Side.BottomRight:
					adjust.x -= Screen.width - (sa_rect.x + sa_rect.width);
					adjust.y += sa_rect.y;
					adjust.x -=  additional_space.x;
					adjust.y +=  additional_space.y;
					break;

				case UIAnchor.Side.Center:
					break;
				}
				
				// アンカーを調整
				if( adjust != Vector2.zero ){
					for (int j = 0; j < anchor.transform.childCount; ++j) {
						Transform child = anchor.transform.GetChild(j);
						child.transform.localPosition += (Vector3)adjust;
					}
				}
			}
		}
	}
}
