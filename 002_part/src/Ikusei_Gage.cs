/*
 * Drives an NGUI slider used as a gauge that can wrap more than once, so one animation can fill or
 * drain it several times. SetGageAnimation arms an increase or decrease by a total amount in
 * full-gauge units. UpdateGage then runs the whole animation in one call, moving one gauge length
 * per pass and calling onLoopAnimationEnd at each wrap. Each value it reaches is written through
 * SetGageValue, which also tints the bar. remainingValue keeps its running total between calls,
 * which is why ResetGage clears it.
 */
using System;
using UnityEngine;

/// <summary>
/// 育成・限界突破・スキル進化系のゲージの実装用クラス.
/// </summary>
public class Ikusei_Gage : MonoBehaviour
{
	public enum IkuseiGageType : int
	{
		EXP = 0,     	//育成（経験値）
		EXPPlus,        //育成（経験値）
		BO,      		//限界突破（ボーダー）
		SK01,        	//スキル進化(FS01..)経験値システム（未使用）
		SK02,
		SK03,
		SK04,
		Max
	};

	public enum GageAnimationType
	{
		None = 0,
		Increase,
		Decrease,
		Max,
		/// <summary>
		/// Loop_Decrease has the same value as Decrease, so the two cannot be told apart at run
		/// time.
		/// </summary>
		Loop_Decrease = Decrease,	///< 減少 (ループごとに onLoopAnimationEnd)
	};

	public struct GageAnimationParam
	{
		public bool		animate;		///< アニメーションさせるか
		public int		loopCount;		///< アニメーション回数
		public int		currentLoop;	///< 現在アニメーション回数
		public float	animDelta;		///< アニメーション変化数
		public GageAnimationType	animType;		///< アニメーションタイプ
		public float	targetValue;	///< アニメーション終了地点
		/// <summary>
		/// Gauge lengths moved so far; UpdateGage stops when this reaches targetValue. Callers set
		/// its starting point directly or through ResetGage.
		/// </summary>
		public float 	remainingValue;	///< ゲージをメモリいくつ分のアニメーションかざいよう数
	};

	// マル秘追加
	public UILabel		levelMax;
	// マル秘追加

 	public float sliderValue;	///< 現在のゲージ値
	public UISlider slider;		///< UISlider　（コンポーネント)

	public GageAnimationParam		animParam;	///< ゲージアニメーション用パラメータ

	/// <summary>
	/// The return value is used only for decreases: false leaves the bar at 0 instead of refilling
	/// it to 1 after a wrap.
	/// </summary>
	public delegate bool OnLoopAnimationEnd( Ikusei_Gage gage );	///< アニメーションが一回終了したときに通知する
	public OnLoopAnimationEnd		onLoopAnimationEnd;				///< アニメーション終了の通知受け取り

	/// <summary>
	/// Set to gold on the first SetGageValue call that has levelMax assigned; Color.clear marks it
	/// as not yet set.
	/// </summary>
	private Color fore_color;

	/// <summary>
	/// Unity Start
	/// </summary>
	void Start()
	{
		fore_color 		= Color.clear;
	}

	/// <summary>
	/// Unity Update System (60fps)
	/// </summary>
	void Update()
	{

	}

	/// <summary>
	/// UISliderの取得など初期化を行う
	/// </summary>
	/// <param name="slider">UISlider　（コンポーネント)</param>
	public void InitGage( UISlider slider )
	{
		this.slider	= slider;											//ゲージのセットアップ
	}

	/// <summary>
	/// ゲージの値を設定する
	/// </summary>
	/// <param name="gageValue">ゲージ値</param>
	public void SetGageValue(float gageValue)		
	{
		sliderValue			= gageValue;												//育成後の経験値ゲージを表示（現在の値）
		// slider must already be set, through InitGage or the inspector, before this is called.
		slider.sliderValue	= gageValue;
		
		// マル秘追加
		if (levelMax != null)
		{
			if (fore_color == Color.clear)
			{
				fore_color = new Color(255.0f / 255.0f, 198.0f / 255.0f, 0 / 255.0f, 255.0f / 255.0f);	// マル秘ゴールドカラー: #FFC600
			}
			// At or above full, with the levelMax label hidden, the bar takes the label's color;
			// otherwise it stays gold.
			if ((gageValue >= 1.0f) && !levelMax.isActiveAndEnabled)														//Max以上かつlevelMax非表示時はlevelMaxの色
			{
				slider.foreground.GetComponent<UISprite>().color = levelMax.color;
			}
			else 																											//それ以外はfore_color
			{
				slider.foreground.GetComponent<UISprite>().color = fore_color;
			}
		}
		// マル秘追加
	}

	/// <summary>
	/// ゲージアニメーション機能をセットする
	/// </summary>
	/// <param name="targetValue">アニメーション結果値</param>
	/// <param name="animDelta">アニメーション変化数</param>
	/// <param name="animType">Type of the animate.</param>
	/// <param name="loopCount">Loop count.</param>
	public void SetGageAnimation(float targetValue, float animDelta, int animType, int loopCount)
	{
		// Only types 1 and 2 (Increase, Decrease) turn animation on; 0, 3 or any other number
		// stores the type but leaves animate false. remainingValue is not touched here.
		bool doAnimate 		= ((animType)>=((int)GageAnimationType.Increase) && ((int)animType)<((int)GageAnimationType.Max)) ? true : false;
		
		animParam.animate		= doAnimate;
		animParam.animDelta		= animDelta;
		animParam.animType 		= (GageAnimationType)animType;
		animParam.targetValue	= targetValue;
		animParam.loopCount		= loopCount;
	}

	/// <summary>
	/// アニメーション中かどうかを取得する
	/// </summary>
	/// <returns><c>true</c>, if animating was ised, <c>false</c> otherwise.</returns>
	public bool IsAnimating()
	{
		return animParam.animate;
	}

	/// <summary>
	/// ゲージを更新する
	/// </summary>
	public void UpdateGage()
	{
		float afterDelayValue 		= sliderValue;

		if (animParam.animate)
		{
			// The whole animation finishes inside this loop in one call, with no per-frame
			// stepping, and it ends only when remainingValue reaches targetValue.
			while( animParam.animate )
			{
				if (animParam.animType == GageAnimationType.Increase)
				{
					float inc 					= 1.0f;
					afterDelayValue				=  sliderValue + inc;
					animParam.remainingValue 	+=  inc;
					
					// Example: sliderValue 0.3, target 1.5, remaining 0. Pass one gives 1.3 and
					// remaining 1.0; the 0.3 overflow is taken back (remaining 0.7) and the bar is
					// capped at 1.0, so the callback fires and the bar restarts at 0. Pass two
					// gives 1.0 and remaining 1.7, an overshoot of 0.2, so the bar ends at 0.8.
					if (afterDelayValue > 1.0f)
					{
						animParam.remainingValue-=  afterDelayValue % 1.0f;
						afterDelayValue 		=  1.0f;
					}

					if (animParam.remainingValue >= animParam.targetValue)
					{
                        float differenceVal = animParam.remainingValue - animParam.targetValue;
						afterDelayValue			-= differenceVal;
						animParam.remainingValue = animParam.targetValue;
						animParam.animate		= false;
					}
					else if (afterDelayValue >= 1.0f)
					{
						if (onLoopAnimationEnd != null)
						{
							onLoopAnimationEnd(this);
						}
						afterDelayValue 	= 0.0f;
					}
				}
				else if (animParam.animType == GageAnimationType.Decrease)
				{
					float dec					= 1.0f;
					afterDelayValue				=  sliderValue - dec;
					animParam.remainingValue	-=  dec;

					// C# % keeps the sign, so subtracting -0.4 % 1.0 adds 0.4 back and counts only
					// the part actually drained. Example: sliderValue 0.6, remaining 2.0, target
					// 0.8. Pass one drains to 0 with remaining 1.4, and the bar refills to 1.0.
					// Pass two reaches 0 with remaining 0.4, an overshoot of 0.4, so the bar ends
					// at 0.4.
					if (afterDelayValue < 0.0f)
					{
						animParam.remainingValue-=  afterDelayValue % 1.0f;
						afterDelayValue 		=  0.0f;
					}
					if (animParam.remainingValue <= animParam.targetValue)
					{
						 float differenceVal    = Mathf.Abs(animParam.targetValue - animParam.remainingValue);
						afterDelayValue 		+= differenceVal;
						// A zero target leaves the bar empty, whatever the overshoot.
						if(animParam.targetValue == 0.0f && afterDelayValue != 0.0f)
						{
							afterDelayValue 	 = 0.0f;
						}
						animParam.remainingValue= animParam.targetValue;
						animParam.animate		= false;
					}
					else if (afterDelayValue <= 0.0f)
					{
						bool doRepeat 	= true;
						if (onLoopAnimationEnd != null)
						{
							doRepeat 	= onLoopAnimationEnd(this);
						}
						if( doRepeat )
						{
							afterDelayValue = 1.0f;
						}
					}
				}

				// Each value reached is written, so the slider passes through 1.0 or 0.0 at every
				// wrap before the final value.
				if ( afterDelayValue != sliderValue)
				{
					SetGageValue (afterDelayValue);
				}
			}
			
		}
	}
	
	public void ResetGage()
	{
		SetGageValue (0.0f );
		// Type 0 turns animation off; remainingValue is cleared separately because
		// SetGageAnimation leaves it unchanged.
		SetGageAnimation(0.0f, 0.0f, 0, 0);
		animParam.remainingValue = 0.0f;
	}
};
