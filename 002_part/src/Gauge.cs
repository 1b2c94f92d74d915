/*
 * Sets the attached UISlider's fill to current divided by max, so 30 of 120 gives 0.25.
 */
using UnityEngine;

public class Gauge : MonoBehaviour
{
	public void	UpdateGauge	( float currentValue,float maxValue )
	{
		float percent	= currentValue / maxValue;
		UISlider slider	= GetComponent<UISlider>();
		slider.sliderValue = percent;
	}
}
