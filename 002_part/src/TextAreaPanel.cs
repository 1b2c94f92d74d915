/*
 * Keeps a clipped scroll panel and the label container's box collider in step with the container's
 * height. Start records the rounded height. Each frame, Update measures it again, and only when
 * the height changes does it move the panel, shift the clip range and resize the collider.
 */
using UnityEngine;

public class TextAreaPanel : MonoBehaviour
{
	public GameObject labelContainer;

	private int labelContainerHeight = 0;
	
	// Use this for initialization
	void Start ()
	{
		labelContainerHeight = Mathf.RoundToInt(NGUIMath.CalculateRelativeWidgetBounds (labelContainer.transform).size.y);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Bounds labelContainerBounds = NGUIMath.CalculateRelativeWidgetBounds (labelContainer.transform);

		int newHeight = Mathf.RoundToInt (labelContainerBounds.size.y);

		if (newHeight != labelContainerHeight) {

			labelContainerHeight = newHeight;
			
			UIPanel scrollPanel = GetComponent<UIPanel>();
			
			Vector3 newPanelPosition = scrollPanel.transform.localPosition;
			Vector3 newBoxSize = labelContainer.GetComponent<BoxCollider>().size;	
			Vector3 newBoxCenter = labelContainer.GetComponent<BoxCollider>().center;

			Vector4 newRange = scrollPanel.clipRange;			

			// Content at least as tall as the clip height (clipRange.w) gets an offset. For
			// example, content 500 with clip 300 gives panel y 200 and clip center y -200, and the
			// collider becomes 500 tall centered at -100.
			if (scrollPanel.clipRange.w <= labelContainerBounds.size.y) {


					newPanelPosition.y = labelContainerBounds.size.y - scrollPanel.clipRange.w;

					newRange.y = -newPanelPosition.y;
					
					newBoxSize.y = labelContainerBounds.size.y;
					newBoxCenter.y = -(labelContainerBounds.size.y - scrollPanel.clipRange.w) * 0.5f;
				}
				else{
				
					// Shorter content removes the offset, and the collider is sized to the clip
					// height.
					newPanelPosition.y = 0.0f;
					newRange.y = 0.0f;
					
					newBoxSize.y = newRange.w;
					newBoxCenter.y = 0.0f;
				}
		
			scrollPanel.transform.localPosition = newPanelPosition;
			scrollPanel.clipRange = newRange;
			labelContainer.GetComponent<BoxCollider>().size = newBoxSize;
			labelContainer.GetComponent<BoxCollider>().center = newBoxCenter;	
		}
	}
}
