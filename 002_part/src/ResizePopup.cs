/*
 * Stretches the window's y scale to fit the listed content transforms, then, if alignContents is
 * set, stacks them top to bottom inside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResizePopup : MonoBehaviour
{
	public Transform window;
	public Transform parent;
	public List<Transform> contents;
	
	public float MARGIN = 38;
	public float SPACE = 30;
	
	[SerializeField]
	protected bool alignContents = true;
	
	
	
	public virtual void SizeToFit()
	{
		if (contents.Count == 0)
			return;
		
		
		float sumSize = 0;
		foreach (Transform tf in contents)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parent, tf);
			sumSize += bounds.size.y;
		}
		
		Vector3 scale = window.transform.localScale;
		// For example, heights 100 and 60 with MARGIN 38 and SPACE 30 give 160 + 76 + 30 = 266.
		scale.y = sumSize + MARGIN * 2 + SPACE * (contents.Count - 1);
		window.transform.localScale = scale;
		
		if (alignContents)
		{
			// Continuing that example, y starts at 95, the first centre goes to 45 and the second
			// to -65, so the last content ends MARGIN above the bottom edge.
			float y = scale.y * 0.5f - MARGIN;
			foreach (Transform tf in contents)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parent, tf);
	
				Vector3 localPosition = tf.localPosition;
				localPosition.y = y - bounds.size.y * 0.5f;
				tf.localPosition = localPosition;
				y -= bounds.size.y + SPACE;
			}
		}
	}
}
