/*
 * Animates a scout gauge popup from an old total to a new one in laps of 100, playing a rendered
 * effect each time a lap fills and showing an optional bonus number. Init rounds the inputs and
 * starts _Init, which lays out the numbers, prepares the labels and sets finish_init once the
 * popup is open. Update then moves the slider each frame and hands off to the GaugeMaxEffect
 * coroutine at each full lap. OnClick skips one lap per tap, or closes once finish_anim is set,
 * and on_close opens a follow-up message when reach_max was hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;



public class ui_popup_scout_gauge_increase: OneButtonPopup
{
	/// <summary>
	/// Totals at or above this count as max: the bar label reads "MAX!", the footer is blanked and
	/// the bar ends full.
	/// </summary>
	const double GAUGE_VALUE_MAX = 800.0;

	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;

	public GameObject feverSprite;
	public GameObject gaugeValueNormal;
	public GameObject plusSprite;
	public GameObject gaugeValueBonus;
	public GameObject percentSprite;
	public GameObject upSprite;
	public UISlider scoutGaugeBar;
	public UILabel barLabel;

	public GameObject EffectCameraPrefab;
	public UITexture effectTex;
	public UISprite gaugeMaxSprite;

	public UILabel footerText;
	public GameObject closeButton;

	public UIAtlas commonAtlas;

    public GameObject blackPlate;
    public GameObject skipLabel;

	private float toValue;	
	/// <summary>
	/// Gauge still to fill, counted from the start of the 100-block that holds the starting total;
	/// each GaugeMaxEffect run takes 100 off it.
	/// </summary>
	private float value;

	private GameObject effectCamera;
	
	/// <summary>
	/// Set at the end of _Init once the popup is open; until then Update does nothing.
	/// </summary>
	private bool finish_init;
	/// <summary>
	/// Set when the last lap has settled; from then on Update stops and OnClick closes instead of
	/// skipping.
	/// </summary>
	private bool finish_anim;
	/// <summary>
	/// True while GaugeMaxEffect runs, so Update leaves the slider alone during the effect's
	/// 3-second hold.
	/// </summary>
	private bool effectPlaying;
	/// <summary>
	/// Set when any lap fills; it hides the close button, routes on_finish through the max message
	/// popup and lets OpenMaxPopup run.
	/// </summary>
	private bool reach_max;
	
	private bool isMax;

	private System.Action on_close;
	public System.Action on_finish;

    private Coroutine effect_coroutine;


	public void Init(double _from, double _to, double _normalValue = 0, double _bonusValue = 0, System.Action _on_finish = null)
	{
		effectTex.gameObject.SetActive(false);
		gaugeMaxSprite.gameObject.SetActive(false);
        blackPlate.SetActive(false);
        skipLabel.SetActive(false);

        // Adding 0.00001 before rounding to one decimal pushes values stored just below a .x5
        // midpoint upward, e.g. 12.349999 becomes 12.350009 and rounds to 12.4.
        _from = System.Math.Round(_from + 0.00001, 1, MidpointRounding.AwayFromZero);
        _to = System.Math.Round(_to + 0.00001, 1, MidpointRounding.AwayFromZero);
        _normalValue = System.Math.Round(_normalValue + 0.00001, 1, MidpointRounding.AwayFromZero);
        _bonusValue = System.Math.Round(_bonusValue + 0.00001, 1, MidpointRounding.AwayFromZero);

		// Only a non-null argument replaces on_finish, so a callback already assigned to the
		// public field is kept.
		if (_on_finish != null)
		{
			on_finish = _on_finish;
		}	

		StartCoroutine(_Init(_from, _to, _normalValue, _bonusValue));
	}
	
	private IEnumerator _Init(double _from, double _to, double _normalValue, double _bonusValue)
	{
		// Waits one frame before the widget bounds and positions below are read.
		yield return null;

		float beforeGauge = (float)_from % 100f;
		scoutGaugeBar.sliderValue = beforeGauge / 100f;
		
		toValue = (float)_to;
		// Example: from 250 and to 430 start the slider at 50 / 100 = 0.5 and give value 430 - 200
		// = 230, i.e. the bar must pass 1 twice and then stop at 0.3.
		value = (float)_to - (int)((float)_from / 100f) * 100;
		
		// SendMessage calls Init and SetNumber on whatever component the number object carries;
		// Unity logs an error if no component has them.
		gaugeValueNormal.gameObject.SendMessage("Init");
		gaugeValueNormal.gameObject.SendMessage("SetNumber", _normalValue);
		
		bool isFeverTime = _bonusValue > 0;
		feverSprite.SetActive(isFeverTime);
		plusSprite.SetActive(isFeverTime);

		Vector3 basePos = Vector3.zero;
		float n_x = 0;
		float b_x = 0;
		
		gaugeValueBonus.SetActive(isFeverTime);
		
		if (isFeverTime)
		{
			gaugeValueBonus.gameObject.SendMessage("Init");
			gaugeValueBonus.gameObject.SendMessage("SetNumber", _bonusValue);
			
			// The plus sprite's localPosition is read once under a left pivot and once under a
			// right pivot to get two anchors: the normal number is right-aligned before the first,
			// and the bonus number starts 52 units after the second.
			plusSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
			basePos = plusSprite.transform.localPosition;
			
			n_x = NGUIMath.CalculateRelativeWidgetBounds(gaugeValueNormal.transform).size.x;
			// Shifting left by the measured width less the first child's scale, and 25 down, makes
			// the number end at the anchor.
			gaugeValueNormal.transform.localPosition = basePos - new Vector3(n_x - gaugeValueNormal.transform.GetChild(0).localScale.x, 25f, 0f);
			
			plusSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
			basePos = plusSprite.transform.localPosition;
			
			gaugeValueBonus.transform.localPosition = basePos + new Vector3(52f, -25f, 0f);
			
			b_x = NGUIMath.CalculateRelativeWidgetBounds(gaugeValueBonus.transform).size.x;
			
			// The percent and up sprites are chained after the bonus number's measured width.
			percentSprite.transform.localPosition = gaugeValueBonus.transform.localPosition + new Vector3(b_x - gaugeValueBonus.transform.GetChild(0).localScale.x, 25f, 0f);
			upSprite.transform.localPosition = percentSprite.transform.localPosition + new Vector3(percentSprite.transform.localScale.x, 0f, 0f);
		}
		else
		{	
			// Without a bonus, the percent and up sprites use fixed positions, and only the normal
			// number is right-aligned before the percent sprite.
			percentSprite.transform.localPosition = new Vector3(72f, 75f, 0f);
			percentSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
			basePos = percentSprite.transform.localPosition;

			n_x = NGUIMath.CalculateRelativeWidgetBounds(gaugeValueNormal.transform).size.x;
			gaugeValueNormal.transform.localPosition = basePos - new Vector3(n_x - gaugeValueNormal.transform.GetChild(0).localScale.x, 25f, 0f);	
						
			upSprite.transform.localPosition = new Vector3(130f, 75f, 0f);
		}

		isMax = toValue >= GAUGE_VALUE_MAX;
		// The footer template gets the amount left to the next hundred and that hundred's index;
		// to 430 gives 70 and 5, while to 400 gives the string "100" and 5.
		footerText.text = !isMax ? ((100f - (float)_to % 100f) != 100f
								? string.Format(footerText.text, 100f - (float)_to % 100f, (int)((float)_to / 100f) + 1)
								: string.Format(footerText.text, "100", (int)((float)_to / 100f) + 1))
								: string.Empty;

		footerText.gameObject.SetActive(false);

		// For example, to 430 gives "30.0%" and an exact hundred gives "0%".
		barLabel.text = !isMax ? ((float)_to % 100f != 0
							? string.Format("{0}%", ((float)_to % 100f).ToString("F1"))
							: "0%")
							: "MAX!";

		barLabel.gameObject.SetActive(false);

		// The max message is deferred until this popup is dismissed; OpenMaxPopup itself returns
		// unless reach_max is set.
		on_close = () =>
		{
			OpenMaxPopup((float)_to);
		};

		while (!IsOpened) yield return null; //開けるまで入力受け付けない

        // The overlay and skip hint appear only once input is accepted.
        blackPlate.SetActive(true);
        skipLabel.SetActive(true);
        finish_init = true;
	}


	/// <summary>
	/// Moves the slider toward value / 100 at 0.2 per second, so a full lap takes 5 seconds. When
	/// the slider hits 1 the effect coroutine starts; StartCoroutine runs it up to its first yield,
	/// so effectPlaying is already true at the check below. Trace from 250 to 430: the slider fills
	/// 0.5 to 1, the effect leaves value 130 and resets the slider to 0, it fills to 1 again, value
	/// becomes 30, and it then fills to 0.3 and finishes.
	/// </summary>
	void Update()
	{
		if (!finish_init || effectPlaying || finish_anim) return;
		
		float easeToValue = value / 100f;
		
		if (scoutGaugeBar.sliderValue < easeToValue)
		{
			scoutGaugeBar.sliderValue += Time.deltaTime * 0.2f;

			if (scoutGaugeBar.sliderValue >= easeToValue)
			{
				scoutGaugeBar.sliderValue = easeToValue;
			}
		}
		
		if (scoutGaugeBar.sliderValue >= 1f)
		{
			reach_max = true;
			
			scoutGaugeBar.sliderValue = 1f;
	        effect_coroutine = StartCoroutine(GaugeMaxEffect());
		}
		
		// When value is exactly 100 the target is 1, so this branch is reached in the same frame
		// the effect starts; the effectPlaying check leaves the finish to GaugeMaxEffect.
		if (scoutGaugeBar.sliderValue >= easeToValue)
		{
			if (effectPlaying)
			{
				return;
			}
			
			// A max total shows the bar full instead of the remainder.
			scoutGaugeBar.sliderValue = !isMax ? easeToValue : 1;
	
    		barLabel.gameObject.SetActive(true);
    		footerText.gameObject.SetActive(true);
    		
			// The close button appears only when no lap filled; otherwise the popup is closed by a
			// tap.
			if (!reach_max)
			{
        		closeButton.SetActive(true);
    		}
    		
    		finish_anim = true;
		}
	}


	/// <summary>
	/// Tap handler. Before the animation ends it skips ahead: if at least one lap remains it
	/// restarts the effect, which takes another 100 off; otherwise it jumps the slider to the
	/// remainder and finishes. After the animation ends it closes the popup.
	/// </summary>
	private void OnClick()
	{
        if (IsClosing) return;

		if (finish_anim)
		{
            if (effectCamera != null) Destroy(effectCamera);

            if (on_close != null) on_close();
            
            blackPlate.SetActive(false);
            skipLabel.SetActive(false);

            // When reach_max is set, on_finish is left to the max message popup's button.
            if (on_finish != null && !reach_max) on_finish();

			Close();
		}
		else
		{
			if (effect_coroutine != null) StopCoroutine(effect_coroutine);

 			if (value >= 100f)
 			{
 				reach_max = true;
				
				scoutGaugeBar.sliderValue = 1f;
	            effect_coroutine = StartCoroutine(GaugeMaxEffect());
 			}
			else
			{
				// For example, value 30 gives 0.3; with value 0 or less and isMax the bar stays
				// full.
				scoutGaugeBar.sliderValue = (value <= 0 && isMax) ? 1f : ((value % 100f) / 100f);
				 
		 		barLabel.gameObject.SetActive(true);
		 		footerText.gameObject.SetActive(true);
				
	    		if (!reach_max)
	    		{
	        		closeButton.SetActive(true);
	    		}
			    
			    finish_anim = true;
			}
		}
	}
	
	
	/// <summary>
	/// Renders the effect camera into a new render texture shown by effectTex, fades in the max
	/// sprite over one second and takes one lap off value. After 3 seconds it either resets the bar
	/// for the next lap or, if no lap remains, finishes the animation the same way Update does.
	/// </summary>
	private IEnumerator GaugeMaxEffect()
	{
		effectPlaying = true;

    	effectTex.gameObject.SetActive(true);
    	
    	Vector3 size = effectTex.transform.localScale;
    	// The texture size is taken from effectTex's local scale.
    	RenderTexture rt = new RenderTexture((int)size.x, (int)size.y, 0, RenderTextureFormat.ARGB32);
    	rt.Create();
    	
        effectTex.GetComponent<UITexture>().mainTexture = rt;

        // Any camera left from an earlier lap is destroyed before a new one is made.
        if (effectCamera != null) Destroy(effectCamera);
        
        effectCamera = Instantiate(EffectCameraPrefab) as GameObject;
                
        effectCamera.transform.localPosition = new Vector3(1000f, 0f, 0f);

		effectCamera.transform.Find("eff_No10").gameObject.SetActive(true);
    	
    	// Clearing to a transparent colour leaves only the rendered objects visible in the
    	// texture.
    	effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
    	effectCamera.GetComponent<Camera>().backgroundColor = Color.clear;
    	effectCamera.GetComponent<Camera>().targetTexture = rt;

    	gaugeMaxSprite.gameObject.SetActive(false);
    	// The sprite is toggled off and on so it restarts at this fixed position.
    	gaugeMaxSprite.gameObject.transform.localPosition = new Vector3(0f, -160f, -2f);
    	gaugeMaxSprite.gameObject.SetActive(true);
    	
    	// iTween calls UpdateAlpha on this object with values running from 0 to 1.
    	iTween.ValueTo(gaugeMaxSprite.gameObject, iTween.Hash("time", 1f, "from", 0f, "to", 1f, "onupdate", "UpdateAlpha", "onupdatetarget", gameObject));
    	
    	value -= 100f;
    	
		yield return new WaitForSeconds(3.0f);

		if (value > 0f)
		{
			scoutGaugeBar.sliderValue = 0f;
		}
		else
		{
			scoutGaugeBar.sliderValue = !isMax ? 0 : 1;
			
	    	barLabel.gameObject.SetActive(true);
	    	footerText.gameObject.SetActive(true);

			if (!reach_max)
			{
	    		closeButton.SetActive(true);
			}
			
			finish_anim = true;
		}
		
		effectPlaying = false;
	}


	private void UpdateAlpha(float _alpha)
	{
		gaugeMaxSprite.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
	}


	/// <summary>
	/// The message counts whole hundreds reached; 430 gives 400 and 4.
	/// </summary>
	private void OpenMaxPopup(float _toValue)
	{
		if (!reach_max) return;
		
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup(
			"ui_popup_message",
			new Vector3(0f, 0f, gameObject.transform.localPosition.z - 10f),
			this
		);

		go.GetComponent<ui_popup_message>().SetTitle("PGゲージMAX！", false);

		string message = string.Format("PGゲージが{0}%になりました！\nラインナップから[FFFF00]選手を{1}名[-]ランダムでGETできます。", (int)(_toValue / 100f) * 100, (int)(_toValue / 100f));

		go.GetComponent<ui_popup_message>().SetMessage(message);
		
		// on_finish runs when the message popup's button is touched.
		if (on_finish != null)
		{
			go.GetComponent<ui_popup_message>().onTouchButton = () =>
			{				
				on_finish();
			};
		}
		
		go.GetComponent<ResizePopup>().SizeToFit();
	}

	
	/// <summary>
	/// Reads the label's position under a left pivot and then a right pivot, and places each arrow
	/// 30 units outside the matching side.
	/// </summary>
	private void SetTitle(string title)
	{
		this.titleLabel.text = title;
		
		this.titleLabel.pivot = UIWidget.Pivot.Left;
		float titleArrow_x = this.titleLabel.transform.localPosition.x - 30;
		this.titleArrowL.localPosition = new Vector3(titleArrow_x, this.titleArrowL.localPosition.y, this.titleArrowL.localPosition.z);
		
		this.titleLabel.pivot = UIWidget.Pivot.Right;
		float titleArrow_x2 = this.titleLabel.transform.localPosition.x + 30;
		this.titleArrowR.localPosition = new Vector3(titleArrow_x2, this.titleArrowR.localPosition.y, this.titleArrowR.localPosition.z);
	}
	
	
	/// <summary>
	/// Unlike OnClick, this calls on_finish even when reach_max is set.
	/// </summary>
	private void OnTouchClose()
	{
        if (IsClosing || !finish_anim) return;

        if (effectCamera != null) Destroy(effectCamera);

        if (on_close != null) on_close();

        blackPlate.SetActive(false);
        skipLabel.SetActive(false);

        if (on_finish != null) on_finish();

        Close();
	}
}
