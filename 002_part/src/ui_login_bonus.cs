/*
 * Shows the stamp login bonuses one at a time, then the normal login bonuses, then leaves the
 * screen. Start swaps in three background atlases, runs the stamp phase, and waits for mode to
 * become NORMAL before it runs the normal phase. Callbacks given to each spawned bonus object move
 * the flow forward. wait_touch pauses the loop until a bonus reports it is done. goLoginBonusStamp
 * and next_login_bonus tell those callbacks which object is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_login_bonus : SeqBase
{
	private enum LoginBonusMode
	{
		STAMP,
		NORMAL,
	}
	
	private GameObject prev_login_bonus;
	private GameObject next_login_bonus;

	private bool	wait_touch		= false;


	private int loginCount;
	
	private GameObject					goLoginBonusStamp	= null;
	
	private LoginBonusMode				mode;
	
	void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
	}
	
	IEnumerator Start()
	{
		mode = LoginBonusMode.STAMP;

		loginCount = 0;
		
		yield return new WaitForSeconds( 0.5f );

		// ========== 背景の差替え ==================================
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG );
		
		
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG );

		
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG );

		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		
		switch(mode)
		{

		case LoginBonusMode.STAMP:
			#region STAMP
			{
				if(ll.IsStampLoginBonus())
				{
                    for (var i = 0; i < ll.stamp_login_bonuses.Length; i++)
                    { 
                    // The previous stamp is destroyed in EndLoginBonusStamp, so waiting here keeps
                    // two stamps from being on screen together.
                    while (goLoginBonusStamp != null)
                    {
                        yield return null;
                    }
					
                    wait_touch = true;

                    goLoginBonusStamp = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/LoginBonus/LoginBonusStamp") as GameObject);
                    goLoginBonusStamp.GetComponent<LoginBonusStamp>().Action(ll.stamp_login_bonuses[i], this, OnWaitComplete);
					
                    while (wait_touch)
                    {
                        yield return null;
                    }
					}
				}
				else
				{
					// With no stamp bonus, the NORMAL wait below falls straight through.
					mode = LoginBonusMode.NORMAL;
				}
			}
			break;
            #endregion
			
		}
		
		#region NORMAL
		// EndLoginBonusStamp releases this wait after the last stamp; it is released at once when
		// the stamp phase was skipped.
		while(mode != LoginBonusMode.NORMAL)
		{
			yield return null;
		}

		if(ll.IsNormalLoginBonus())
		{
            for (var i = 0; i < ll.login_bonuses.Length; i++)
            {
                next_login_bonus = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/LoginBonus/LoginBonus") as GameObject);
                next_login_bonus.GetComponent<LoginBonus>().onWaitTouchFinish = OnLoginBonusWaitTouchFinish;
                next_login_bonus.GetComponent<LoginBonus>().onSlideOutFinish = OnLoginBonusSlideOutFinish;
                next_login_bonus.GetComponent<LoginBonus>().Action(i);

                wait_touch = true;

                while (wait_touch)
                {
                    yield return null;
                }
            }
		}
		else
		{
			// With no normal bonus, next_login_bonus is still null, so this call resets the data
			// and leaves the screen at once.
			this.OnLoginBonusSlideOutFinish();
		}
		#endregion
	}

	void OnClick()
	{
		// Touches are forwarded only in the normal phase, and both the outgoing and the incoming
		// bonus receive them.
		if(mode == LoginBonusMode.NORMAL)
		{
			if(this.prev_login_bonus != null)
			{
				this.prev_login_bonus.GetComponent<LoginBonus>().NotifyTouch();
			}
			
			if(this.next_login_bonus != null)
			{
				this.next_login_bonus.GetComponent<LoginBonus>().NotifyTouch();
			}
		}
	}

	private void OnLoginBonusWaitTouchFinish()
	{
		wait_touch = false;

		this.prev_login_bonus = this.next_login_bonus;
		this.next_login_bonus = null;
	}

	/// <summary>
	/// next_login_bonus is null only after the last bonus, because the coroutine sets it again when
	/// it spawns the next one. With two bonuses, the first slide-out finds bonus 2 already spawned
	/// and does nothing; the second finds null and ends the screen.
	/// </summary>
	private void OnLoginBonusSlideOutFinish()
	{
		if(this.next_login_bonus == null)
		{
			LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
			ll.ResetLoginBonus();

			this.TouchBack();
		}
	}

	/// <summary>
	/// Counts one finished stamp and asks the stamp object to call EndLoginBonusStamp on this
	/// object when its closing action ends.
	/// </summary>
	private void OnWaitComplete()
	{
		wait_touch = false;

		loginCount += 1;

		goLoginBonusStamp.GetComponent<LoginBonusStamp>().OnCompleteAction(gameObject, "EndLoginBonusStamp");
	}
	
	private void EndLoginBonusStamp()
	{
		if(goLoginBonusStamp != null)
		{
			Object.Destroy(goLoginBonusStamp);
			goLoginBonusStamp		= null;
		}
		
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		
		// Example with two stamps: after the first, 1 < 2, so mode stays STAMP and the loop goes
		// on; after the second, 2 >= 2 resets the stamp data and releases the NORMAL wait.
		if(loginCount >= ll.stamp_login_bonuses.Length)
		{
			ll.ResetStampLoginBonus();
			mode		= LoginBonusMode.NORMAL;
		}
	}
}
