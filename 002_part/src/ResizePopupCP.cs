/*
 * Overrides SizeToFit to measure each content by its clipping panels. A content whose child
 * UIPanels clip counts as the sum of their clip range heights, and any other content counts by its
 * widget bounds. The window height and the top-down stacking then use the same margin and spacing
 * formula as ResizePopup.
 */
using UnityEngine;

public class ResizePopupCP : ResizePopup {

	public override
	void SizeToFit()
	{
		if (contents.Count == 0)
			return;
		
		float sumSize = 0.0f;
		float sumClipRangeSize = 0.0f;

		foreach (Transform tf in contents) {
			// The sum is reset for each content, so two clipping panels of 200 and 150 under one
			// content count as 350, even if its widgets reach further.
			sumClipRangeSize = 0.0f;
			var uiPanels = tf.gameObject.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel up in uiPanels){
				if ( up.clipping != UIDrawCall.Clipping.None ) {
					sumClipRangeSize += up.clipRange.w;
				}
			}

			if ( 0.0f < sumClipRangeSize ) {
				// clipRangeそのものがサイズ
				sumSize += sumClipRangeSize;
			}
			else { 
				// boundsのy座標がサイズ
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (parent, tf);
				sumSize += bounds.size.y;
			}
		}

		Vector3 scale = window.transform.localScale;
		scale.y = sumSize + MARGIN * 2 + SPACE * (contents.Count - 1);
		window.transform.localScale = scale;
		
		if (alignContents)
		{
			float startYPosition = scale.y * 0.5f - MARGIN;

			foreach (Transform tf in contents)
			{
				// Each content is measured again exactly as above, so the positions use the same
				// heights the window scale was built from.
				sumClipRangeSize = 0.0f;
				var uiPanels = tf.gameObject.GetComponentsInChildren<UIPanel>();
				foreach (UIPanel up in uiPanels){
					if ( up.clipping != UIDrawCall.Clipping.None ) {
						sumClipRangeSize += up.clipRange.w;
					}
				}

				if( 0.0f < sumClipRangeSize ) {
					// clipRange が有効であれば、クリッピング領域の高さ、から更新
					Vector3 localPosition = tf.localPosition;
					localPosition.y = startYPosition - sumClipRangeSize * 0.5f;
					tf.localPosition = localPosition;
					startYPosition -= sumClipRangeSize + SPACE;
				}
				else {
					// clipRange が無効であれば、boundsの高さ
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parent, tf);
					Vector3 localPosition = tf.localPosition;
					localPosition.y = startYPosition - bounds.size.y * 0.5f;
					tf.localPosition = localPosition;
					startYPosition -= bounds.size.y + SPACE;
				}
			}
		}
	}
}
