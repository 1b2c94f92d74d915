/*
 * Applies the tweened value as the alpha of every cached child widget and keeps each widget's RGB
 * unchanged.
 */
using UnityEngine;

public class AnimateChildWidgetAlpha : AnimateChildWidget
{
	protected override void UpdateValue(float _val)
	{
		base.UpdateValue(_val);
		// Skipped while the widget list has not been gathered yet.
		if (this.widgets != null)
		{
			UIWidget[] array = this.widgets;
			for (int i = 0; i < array.Length; i++)
			{
				UIWidget uIWidget = array[i];
				Color color = uIWidget.color;
				color.a = _val;
				uIWidget.color = color;
			}
		}
	}
}
