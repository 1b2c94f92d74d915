/*
 * Drives the lose-and-retry sequence as a per-frame state machine in mMode. StartRetryConfirm
 * records how many golden balls may be spent, shows the mask and YOU LOSE plate, and plays the
 * YouLose clip. Update waits for that clip to end, then either opens the confirm and golden-ball
 * plates or, with no balls, goes straight to a no-retry result. OnClickYes spends one ball and
 * waits for the GoldenBall clip, while OnClickNo answers no. Each exit state hides the panels,
 * reports the choice through the UI manager's DecideRetry and returns to NONE.
 */
using UnityEngine;

public class PanelRetryManager : PanelManagerBase
{
    private enum E_MODE
    {
        NONE = 0,                       // 何もない
        WAIT_FINISH_YOU_LOSE_ANIM,      // YOU LOSE 演出終了
        WAIT_CONFIRM,                   // 確認ウィンドウの決定結果
        WAIT_GOLDEN_BALL_EFFECT,        // ゴールデンボール減算演出待ち

        YES_EXIT,                       // 確認でYESを押したので終了する
        NO_EXIT,                        // 確認でNOを押したので終了する

        MAX
    };
    /// <summary>
    /// YES_EXIT and NO_EXIT each run for a single frame and then drop to NONE, so DecideRetry is
    /// reported once per sequence.
    /// </summary>
    private E_MODE mMode;

    // GameObject
    public GameObject mGoMask;
    public GameObject mGoYouLosePlate;
    public GameObject mGoConfirmPlate;
	public GameObject mGoGoldenBall;

    public UISprite mYouLoseEffectSprite;
    public UISprite mGoldenBallEffectSprite;

    public SetNumSprites mSetNum;

    // 再生中のアニメーション
    private Animation   mPlayingAnim;

    /// <summary>
    /// Holds the value given to StartRetryConfirm; OnClickYes lowers only this field.
    /// </summary>
    private int mGoldenBallCount;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        switch (mMode)
        {
            case E_MODE.WAIT_FINISH_YOU_LOSE_ANIM:
                if (null != mYouLoseEffectSprite)
                {
                    mYouLoseEffectSprite.MarkAsChanged();    // うまく再描画されないので外から描画更新
                }

                // 再生待ち
                if (null != mPlayingAnim && !mPlayingAnim.isPlaying)
                {
                    // With 0 or fewer balls, no confirm is shown at all: the next frame runs
                    // NO_EXIT, just as if No had been pressed.
                    if (0 < mGoldenBallCount)
                    {
                        mPlayingAnim.Play("YouLoseLoop");
                        if (null != mGoConfirmPlate)
                        {
                            mGoConfirmPlate.SetActive(true);
                        }

						if (null != mGoGoldenBall)
						{
							mGoGoldenBall.SetActive(true);
						}

                        // Cleared because nothing waits on it in WAIT_CONFIRM; OnClickYes fetches
                        // the Animation again for the GoldenBall clip.
                        mPlayingAnim = null;
                        mMode = E_MODE.WAIT_CONFIRM;;
                    }
                    else
                    {
                        mMode = E_MODE.NO_EXIT;
                    }
                }
                break;
            case E_MODE.WAIT_CONFIRM:
                if (null != mYouLoseEffectSprite)
                {
                    mYouLoseEffectSprite.MarkAsChanged();    // うまく再描画されないので外から描画更新
                }
                break;
            case E_MODE.WAIT_GOLDEN_BALL_EFFECT:
				// 再生待ち
				if (null != mPlayingAnim)
                {
                    // The YES result waits for the GoldenBall clip to stop; while the clip plays,
                    // the effect sprite is forced to redraw each frame.
                    if (!mPlayingAnim.isPlaying)
                    {
                        mMode = E_MODE.YES_EXIT;
                    }
                    else if (null != mGoldenBallEffectSprite)
                    {
                        mGoldenBallEffectSprite.MarkAsChanged();    // うまく再描画されないので外から描画更新
                    }
                }
                break;
            case E_MODE.YES_EXIT:
                // Panels are hidden before DecideRetry is called. The cast needs mUiManager to be
                // an InGameUIManager.
                FinishRetryConfirm();
                if (null != mUiManager)
                {
                    (mUiManager as InGameUIManager).DecideRetry(true);
                }
                mMode = E_MODE.NONE;
                break;
            case E_MODE.NO_EXIT:
                FinishRetryConfirm();
                if (null != mUiManager)
                {
                    (mUiManager as InGameUIManager).DecideRetry(false);
                }
                mMode = E_MODE.NONE;
                break;

        }
	}

    
    // 確認開始
    public void StartRetryConfirm(int golden_ball_count)
    {
        mGoldenBallCount = golden_ball_count;

        // マスク
        if (null != mGoMask)
        {
            mGoMask.SetActive(true);
        }

        // YOU LOSE 開始
        if (null != mGoYouLosePlate)
        {
            mGoYouLosePlate.SetActive(true);
        }
        // If the object has no Animation, no clip plays and mMode stays as it was, so the sequence
        // does not advance.
        mPlayingAnim = gameObject.GetComponent<Animation>();
        if (null != mPlayingAnim)
        {
            mPlayingAnim.Play("YouLose");
            mMode = E_MODE.WAIT_FINISH_YOU_LOSE_ANIM;
        }
    }

    // 確認終了
    private void FinishRetryConfirm()
    {
        // マスク
        if (null != mGoMask)
        {
            mGoMask.SetActive(false);
        }

        // YOU LOSE 終了
        if (null != mGoYouLosePlate)
        {
            mGoYouLosePlate.SetActive(false);
        }

        // 確認プレート終了
        if (null != mGoConfirmPlate)
        {
            mGoConfirmPlate.SetActive(false);
        }

		// ゴールデンボール終了
		if (null != mGoGoldenBall)
		{
			mGoGoldenBall.SetActive(false);
		}
    }

    // YESボタンが押された
    public void OnClickYes()
    {
        // Presses outside WAIT_CONFIRM are ignored, so a second tap while the GoldenBall clip
        // plays cannot spend another ball.
        if (mMode == E_MODE.WAIT_CONFIRM)
        {
            if (0 < mGoldenBallCount)
            {
                mGoldenBallCount--;

                mPlayingAnim = gameObject.GetComponent<Animation>();
                if (null != mPlayingAnim)
                {
                    mPlayingAnim.Play("GoldenBall");
                }
                mMode = E_MODE.WAIT_GOLDEN_BALL_EFFECT;
            }
            else
            {
                // Pressing Yes with no balls left ends as a no-retry, like pressing No.
                mMode = E_MODE.NO_EXIT;
            }
        }
    }

    // NOボタンが押された
    public void OnClickNo()
    {
        if (mMode == E_MODE.WAIT_CONFIRM)
        {
            mMode = E_MODE.NO_EXIT;
        }
    }
}
