/*
 * Plays a rarity-specific stock animation and then, on a tap or Fire1 press, tweens the matching
 * figure toward a stock box target. StartStockEffect picks the effect object and Animation by
 * rarity and enters WAIT_FINISH_ANIM. Update then walks a state machine through WAIT_MOVE_FIGURE
 * to FINISH, which resets the figure, hides the mask and all effects, and returns to NONE.
 * OnFinishFigureTrans and OnFinishFigureScale, when called, set the two flags that release
 * WAIT_MOVE_FIGURE. mAnimEffect, mGoEffect and mGoFigure are all indexed by the rarity's integer
 * value.
 */
using System;
using UnityEngine;

public class PlayerStockEffectManager : PanelManagerBase
{
	private E_MODE mMode = E_MODE.NONE;
	public Animation[] mAnimEffect;
	public GameObject[] mGoEffect;
	public GameObject[] mGoFigure;
	public GameObject mGoMask;
	public InGameUIManager mIngameUiMan;

	private Animation mPlayingAnim;
	private UICommon.E_RARITY mRarity;
	private GameObject mGoTarget;

	private bool mIsFinishFigureTrans;
	private bool mIsFinishFigureScale;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		switch(mMode)
		{
		case E_MODE.WAIT_FINISH_ANIM:
			// Input is checked only once the animation has stopped, so a tap during playback is
			// ignored.
			if( null != mPlayingAnim && mPlayingAnim.isPlaying == false )
			{
				if( 0 < Input.touchCount || Input.GetButtonDown("Fire1") )
				{
					// The rarity enum is converted to its integer value to index the array; for
					// example, a rarity whose value is 2 uses mGoFigure[2].
					GameObject goFigure = mGoFigure[Convert.ToInt32(mRarity)];
					if( null != goFigure && null != mGoTarget )
					{
						TweenPosition tp = goFigure.GetComponent<TweenPosition>();
						TweenScale ts = goFigure.GetComponent<TweenScale>();
						if( null != tp && null != ts )
						{
							tp.Reset();
							ts.Reset();
							
							tp.from = goFigure.transform.localPosition;
							// Target is converted into the figure's parent space, the space
							// TweenPosition animates in.
							tp.to = (null != goFigure.transform.parent) ? goFigure.transform.parent.InverseTransformPoint(mGoTarget.transform.position) : mGoTarget.transform.position;
							ts.from = goFigure.transform.localScale;
							// Shrinks to a tenth in x and y while keeping z at 1.
							ts.to = new Vector3(0.1f, 0.1f, 1.0f);

							tp.enabled = true;
							ts.enabled = true;
							
							mMode = E_MODE.WAIT_MOVE_FIGURE;
						}
						else
						{
							// Without both tweens there is nothing to animate, so the figure goes
							// straight to the FINISH cleanup.
							mMode = E_MODE.FINISH;
						}
					}
					else
					{
						mMode = E_MODE.FINISH;
					}
				}
			}
			break;
		case E_MODE.WAIT_MOVE_FIGURE:
			if( mIsFinishFigureTrans && mIsFinishFigureScale )
			{
				// The flags are cleared so the next effect waits for fresh completions.
				mIsFinishFigureTrans = false;
				mIsFinishFigureScale = false;
				mMode = E_MODE.FINISH;
			}
			break;
		case E_MODE.FINISH:
			{
				GameObject goFigure = mGoFigure[Convert.ToInt32(mRarity)];
				if( null != goFigure )
				{
					goFigure.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
					goFigure.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}

				if( null != mGoMask )
				{
					mGoMask.SetActive(false);
				}

				// The loop runs through UR, so every rarity's effect object is switched off here.
				for(UICommon.E_RARITY eRare = UICommon.E_RARITY.NORMAL; eRare <= UICommon.E_RARITY.UR; eRare++ )
				{
					mGoEffect[Convert.ToInt32(eRare)].SetActive(false);
				}

				mMode = E_MODE.NONE;
			}
			break;
		}
	}
	
	public void StartStockEffect(UICommon.E_RARITY rarity, GameObject stock_box_target, UICommon.S_MEMBER get_member )
	{
		// A call made while an effect is running is ignored.
		if( E_MODE.NONE != mMode )
		{
			return;
		}

		mRarity = rarity;
		mGoTarget = stock_box_target;

		if( null != mGoMask )
		{
			mGoMask.SetActive(true);
		}

		for( UICommon.E_RARITY eRare = UICommon.E_RARITY.NORMAL; eRare <= UICommon.E_RARITY.UR; eRare++ )
		{
			if( eRare == mRarity )
			{
				mGoEffect[Convert.ToInt32(eRare)].SetActive(true);
			}
			else
			{
				mGoEffect[Convert.ToInt32(eRare)].SetActive(false);
			}
		}

		mPlayingAnim = mAnimEffect[Convert.ToInt32(mRarity)];
		// The mode advances only when an Animation exists for this rarity.
		if( null != mPlayingAnim )
		{
			mPlayingAnim.Play("PlayerStock");
			mMode = E_MODE.WAIT_FINISH_ANIM;
		}
	}
	
	public void OnFinishFigureTrans()
	{
		mIsFinishFigureTrans = true;
	}
	
	public void OnFinishFigureScale()
	{
		mIsFinishFigureScale = true;
	}
	
	private enum E_MODE
	{
		NONE = 0,
		WAIT_FINISH_ANIM,
		WAIT_MOVE_FIGURE,
		FINISH,
		MAX
	}
}
