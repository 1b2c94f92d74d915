/*
 * Drives a defense gauge that eases toward a target value. SetValue and AddValue clamp a new
 * target to the range 0 to _max and report a break, and Update moves the shown value _value toward
 * that target each frame. Update draws the lower of the two values on the main bar and the higher
 * on the decrease bar, switches the increase and decrease effects, and plays a break effect once
 * the target is near zero. SetMax has to run first, because the clamp and every fill amount use
 * _max. SetGuts and ClearGuts show and hide a guts overlay whose tween intro is guarded by
 * alreadyGutsAnimation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ディフェンスゲージNEW.
/// </summary>
public class DefenseGaugeNew : MonoBehaviour
{
	//目標値.
	[System.NonSerialized]
	public float _valueTarget = 0f;

	//現在値.
	[System.NonSerialized]
	public float _value = 0f;

	//最大値.
	[System.NonSerialized]
	public float _max = 0f;
	
	//ディフェンスゲージ.
	[SerializeField]
	public GameObject _gauge;

	//ディフェンスゲージ減少部.
	[SerializeField]
	public GameObject _decrease;

	//ディフェンス値表示.
	[SerializeField]
	public UILabel _dispValue;

	//振動.
	[SerializeField]
	public GameObject _vibrate;

	//エフェクト.
	[SerializeField]
	public GameObject _effect;

	//家紋.
	[SerializeField]
	public GameObject _emblem;

	//回復エフェクト.
	[SerializeField]
	public GameObject _effectInc;

	//減少エフェクト.
	[SerializeField]
	public GameObject _effectDec;

	// 属性表示.
	[SerializeField]
	public UISprite _attribute;
    
    // ガッツ表示関連.
    [SerializeField]
    public GameObject _gutObjects;
    /// <summary>
    /// _GutsAnimation sets this to true one frame after it starts. Only ClearGuts sets it back to
    /// false, so the intro tween plays once per guts display.
    /// </summary>
    public bool alreadyGutsAnimation = false;
    public GameObject _gutsGaugeBase;
    public GameObject _gutsGaugeEffect;
    public GameObject _gutsSprite;
    
	//サイド.
	[System.NonSerialized]
	public int _side;

	//開始時初期化.
	private void Start()
	{
		// Both effects and the guts overlay start hidden. After this, only Update and SetGuts turn
		// them on.
		_effectDec.SetActive(false);
		_effectInc.SetActive(false);
        _gutObjects.SetActive(false);
	}

	//更新.
	private void Update()
	{
		//条件.
		bool flag = Mathf.Abs(_valueTarget-_value)>1f;

		//値.
		if(flag)
		{
			// Decreases close 2× deltaTime of the remaining gap per frame, and increases close
			// 0.5×. Min caps the fraction at 1, so a long frame lands on the target and does not
			// overshoot. Example: value 100, target 0, deltaTime 0.1 gives 100 + (−100 × 0.2) =
			// 80.
			float rtime = (_valueTarget<_value)?2f:0.5f;
			_value += (_valueTarget-_value)*(Mathf.Min (rtime*Time.deltaTime,1f));

			//エフェクト（増減）.
			if(_valueTarget-_value>5f)
			{
				// A rise of more than 5 turns on the increase effect. This branch leaves the
				// decrease effect in whatever state it already had.
				_effectInc.SetActive (true);
			}
			else if(_valueTarget-_value<-5f)
			{
				_effectDec.SetActive (true);

				//位置.
				float n = _value/_max;
				// The effect sits at the fraction value/_max of 196 units, mirrored by side.
				// Example: value 50, _max 100 puts it at x = −98 on side 0 and x = 98 on any other
				// side.
				_effectDec.transform.localPosition = new Vector3((_side==0)?-196f*n:196f*n,0f,-10f);
			}
			else
			{
				_effectDec.SetActive (false);
				_effectInc.SetActive (false);
			}
		}
		else {
			// Once the value is within 1 of the target it snaps to the target, so the easing ends
			// instead of approaching forever.
			_value = _valueTarget;
			_effectDec.SetActive (false);
			_effectInc.SetActive (false);
		}

		// The decrease bar shows only while the value is still easing toward the target.
		_decrease.SetActive (flag);
		
		//ゲージ.
		if(_valueTarget>0.1f)
		{
			//ゲージ.
			_gauge.SetActive (true);
			// The main bar always shows min(target, value) and the decrease bar max(target,
			// value). During a drop the decrease bar therefore shows the part being lost, and
			// during a rise it shows the part still to be gained.
			if(_valueTarget<_value)
			{
				_gauge.GetComponent<UISprite> ().fillAmount = _valueTarget / _max;
				_decrease.GetComponent<UISprite> ().fillAmount = _value / _max;
			}
			else
			{
				_gauge.GetComponent<UISprite> ().fillAmount = _value / _max;
				_decrease.GetComponent<UISprite> ().fillAmount = _valueTarget / _max;
			}

			//エフェクト.
			_effect.SetActive (false);
		}
		else {
			// A target at or below 0.1 hides both bars. The activeSelf check keeps the break
			// animation from restarting every frame. The effect is turned off again only when the
			// target goes back above 0.1.
			_gauge.SetActive (false);
			_decrease.SetActive (false);

			//エフェクト.
			if(!_effect.activeSelf)
			{
				_effect.SetActive (true);
				_effect.GetComponent<Animation>().Play ();
			}
		}

		//値表示.
		_dispValue.text = string.Format("{0}/{1}",Mathf.RoundToInt(_valueTarget),Mathf.RoundToInt(_max));
	}

	/// <summary>
	/// 家紋の初期化.
	/// </summary>
	public void InitializeEmblem(int emblem_id)
	{
		//家紋画像の設定.
		if(LoadABEmblem.Instance)
		{
			// Nothing happens when LoadABEmblem.Instance is missing. The asset bundle is unloaded
			// right after the emblem is built on _emblem.
			LoadABEmblem.Instance.CreateEmblem(_emblem.gameObject,emblem_id);
			LoadABEmblem.Instance.UnloadAssetBundle ();
		}
	}

	/// <summary>
	/// 属性の設定.
	/// </summary>
	public void SetAttribute(LANTEBEX.Attribute attr)
	{
		// 文字テーブル.
		string[] attr_text_table={"diffence_gauge_txt_pow","diffence_gauge_txt_spe","diffence_gauge_txt_tch"};

		// Any attribute other than these three leaves the colours and the label sprite unchanged.
		switch(attr)
		{
		case LANTEBEX.Attribute.Power:
			_gauge.GetComponent<UISprite>().color = Color.red;
			_attribute.spriteName = attr_text_table[0];
			_attribute.MakePixelPerfect();
			_gutsGaugeBase.GetComponent<UISprite>().color = Color.red;
			break;
		case LANTEBEX.Attribute.Speed:
			_gauge.GetComponent<UISprite>().color = Color.green;
			_attribute.spriteName = attr_text_table[1];
			_attribute.MakePixelPerfect();
			_gutsGaugeBase.GetComponent<UISprite>().color = Color.green;
			break;
		case LANTEBEX.Attribute.Technique:
			_gauge.GetComponent<UISprite>().color = Color.blue;
			_attribute.spriteName = attr_text_table[2];
			_attribute.MakePixelPerfect();
			_gutsGaugeBase.GetComponent<UISprite>().color = Color.blue;
			break;
		}
	}

	/// <summary>
	/// ディフェンスの最大値.
	/// </summary>
	public void SetMax(float max)
	{
		// Values that are already set are not re-clamped. Only the next SetValue call uses the new
		// maximum.
		_max = max;
	}

	/// <summary>
	/// ディフェンスの値を更新.
	/// </summary>
	public void ResetValue(float val)
	{
		// Only the shown value changes, so Update then eases from val toward the existing target.
		// Rewinding before Stop leaves the vibration on its first frame, and zeroing the position
		// removes any leftover shake offset.
		_value = val;

		//incate
		_vibrate.GetComponent<Animation>().Rewind ();
		_vibrate.GetComponent<Animation> ().Stop ();
		_vibrate.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// ディフェンスの値を増減.
	/// </summary>
	public bool SetValue(float value,bool vibe=false)
	{
		//0<=value<=_max.
		if(value<0f){value = 0f;}
		// A break is reported only on the transition from a positive target to zero. Example:
		// target 30 with value −10 clamps to 0 and returns true. A second call at 0 returns false
		// because the target is already 0.
		if(value>_max){value = _max;}

		//break判定.
		bool isBreak = (_valueTarget>0f&&value<=0f);
		// num is positive when the new target is below the old one, so the vibration plays only on
		// drops.
		float num = _valueTarget-value;

		//incate.
		if(vibe && num>0f)
		{
			_vibrate.GetComponent<Animation>().Play ();
		}
		_valueTarget = value;

		//break.
		return isBreak;
	}

	/// <summary>
	/// ディフェンスの値を取得.
	/// </summary>
	public float GetValue()
	{
		// Returns the target, not the animated value shown on the bar.
		return _valueTarget;
	}

	/// <summary>
	/// ディフェンス値を増減.
	/// </summary>
	public bool AddValue(float value)
	{
		//条件.
		float val = _valueTarget+value;
		// Calls through AddValue always request vibration, which SetValue then plays only if the
		// value falls.
		return SetValue(val,true);
	}

	/// <summary>
	/// ブレイク判定.
	/// </summary>
	public bool IsBreak()
	{
		// This check uses a threshold below 1, unlike SetValue, which reports a break only at
		// exactly 0 after clamping.
		return (_valueTarget<1f);
	}
    
    
    public void SetGuts() // ゲージにガッツ表記を表示する
    {
        // Calls made while the overlay is already visible do nothing.
        if( _gutObjects.activeSelf == false )
        {
            _gutObjects.SetActive(true);
            
            if( alreadyGutsAnimation == false )
            {
                StartCoroutine( "_GutsAnimation" );
            }
        }
    }
    
    
    public void ClearGuts() // ガッツ表記を削除
    {
        _gutObjects.SetActive(false);
        
        // Resetting the flag lets the next SetGuts replay the intro. The sprite goes back to its
        // starting transform and the attribute label is shown again.
        alreadyGutsAnimation = false;
        
        SetFirstPositionGuts();
        
        _attribute.gameObject.SetActive(true);
    }
    
    
    
    private void SetFirstPositionGuts()
    {
        _gutsSprite.transform.localPosition = _attribute.transform.localPosition;
        // This is the starting size. _GutsAnimation shrinks it to half, 142 × 58.
        _gutsSprite.transform.localScale = new Vector3( 284, 116, 1 );
    }
    
    
    private IEnumerator _GutsAnimation()
    {
        // The coroutine waits one frame before it marks the intro as played and starts the tweens.
        yield return null;
        
        alreadyGutsAnimation = true;
        
        iTween.ScaleTo( _gutsSprite, iTween.Hash( "islocal", true, "x", 142f, "y", 58f, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo ) );
        // Alpha rises from 0.5 to 1 over 0.5 seconds through the updateGutsAlpha callback on this
        // object.
        iTween.ValueTo(_gutsSprite, iTween.Hash("from", 0.5f, "to", 1f, "time", 0.5f, "onupdate", "updateGutsAlpha", "onupdatetarget", this.gameObject, "easytype", iTween.EaseType.easeInExpo));
        
        // The effect alpha ping-pongs between 0.5 and 1 every 0.1 seconds. The tween keeps looping
        // because nothing here stops it.
        iTween.ValueTo(_gutsGaugeEffect, iTween.Hash("from",0.5f, "to", 1f, "time", 0.1f, "onupdate", "updateGutsEffect", "onupdatetarget", this.gameObject, "looptype", iTween.LoopType.pingPong ) );
        
        // The attribute label stays hidden while the guts sprite takes its place, until ClearGuts
        // shows it again.
        _attribute.gameObject.SetActive(false);
    }
    
    private void updateGutsAlpha( float _alpha )
    {
        _gutsSprite.GetComponent<UISprite>().color = new Color( 1, 1, 1, _alpha );
    }
    
    private void updateGutsEffect( float _alpha )
    {
        _gutsGaugeEffect.GetComponent<UISprite>().color = new Color( 1, 1, 1, _alpha );
    }
}
