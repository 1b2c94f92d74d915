/*
 * Shows the normal login bonuses one after another and returns once the last one has slid out.
 * Start swaps in three background atlases, spawns one LoginBonus per entry and waits on wait_touch
 * between them. The callbacks move the current object into prev_login_bonus. After the final
 * slide-out they set login_type to COMPLETE, which ends the last wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_login_bonus_shop : SeqBase
{
	private enum LOGIN_TYPE
	{
		NORMAL,
		COMPLETE,
	}
	
	private GameObject prev_login_bonus;
	private GameObject next_login_bonus;

	private bool	wait_touch		= false;

    private LOGIN_TYPE login_type;
	
	void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
	}
	
	IEnumerator Start()
	{
		login_type = LOGIN_TYPE.NORMAL;
		
        yield return new WaitForSeconds(0.5f);

        // ========== 背景の差替え ==================================
        while (!Singleton<AtlasTextureABManager>.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG)) yield return null;

        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG);

		
        while (!Singleton<AtlasTextureABManager>.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG)) yield return null;

        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG);

		
        while (!Singleton<AtlasTextureABManager>.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG)) yield return null;

        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG);


        LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
        // With an empty array the loop is skipped, and nothing else calls
        // OnLoginBonusSlideOutFinish, so the wait below is skipped too.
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
		
		// login_type becomes COMPLETE only in OnLoginBonusSlideOutFinish, after the final bonus
		// has slid out.
		while(login_type == LOGIN_TYPE.NORMAL && ll.login_bonuses.Length > 0)
		{
			yield return null;
		}
		
		login_type = LOGIN_TYPE.COMPLETE;
		
		this.TouchBack();
	}

	void OnClick()
	{
		// Once COMPLETE, touches are ignored; before that a touch goes to both the sliding-out and
		// the current bonus.
		if(login_type == LOGIN_TYPE.NORMAL)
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

		// Keeps the finished bonus reachable so OnClick can still forward touches to it while it
		// slides out.
		this.prev_login_bonus = this.next_login_bonus;
		this.next_login_bonus = null;
	}

	/// <summary>
	/// Acts only when no newer bonus has been spawned, which is after the final one; earlier
	/// slide-outs find the next bonus already in next_login_bonus and return.
	/// </summary>
	private void OnLoginBonusSlideOutFinish()
	{
		if(this.next_login_bonus == null)
		{
			LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
			ll.ResetNormalLoginBonus();

			this.login_type = LOGIN_TYPE.COMPLETE;
		}
	}

	private void OnWaitComplete()
	{
		wait_touch = false;
	}
}
