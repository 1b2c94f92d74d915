/*
 * Sets an experience slider to a value clamped into 0–1; Init only forwards to SetValue, and a
 * missing slider is ignored.
 */
using UnityEngine;

public class UI_MP_ExpGaugeController : MonoBehaviour
{

		public UISlider exp_slider;		// 経験値ゲージ

		// 初期化
		public void Init(float _val)
		{
				SetValue (_val);
		}

		// ゲージ調整
		public void SetValue (float _val)
		{
				if (null != exp_slider) {
						exp_slider.sliderValue  = Mathf.Clamp01 (_val);
				}
		}
}
