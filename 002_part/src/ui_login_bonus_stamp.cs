/*
 * Shows each stamp login bonus in turn, then restores the header and footer and leaves the screen.
 * Start swaps in three background atlases and loops over the stamp entries. For each one it waits
 * for the previous stamp object to be destroyed, then for OnWaitComplete to clear wait_touch.
 * EndLoginBonusStamp, reached through the stamp's completion action, destroys the object and
 * closes the screen after the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ui_login_bonus_stamp : SeqBase
{
	private GameObject	goLoginBonusStamp	= null;
	
	private int loginCount;
	
	private bool	wait_touch		= true;
	
	
	IEnumerator Start()
	{
		loginCount = 0;
		
		wait_touch		= true;
		
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		
		yield return new WaitForSeconds( 0.5f );
		
		// ========== 背景の差替え ==================================
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG );
		
		
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG );
		
		
		while ( !Singleton<AtlasTextureABManager>.Instance.IsReady( AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG ) ) yield return null;
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture( AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG );
		
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		for (var i = 0; i < ll.stamp_login_bonuses.Length; i++)
		{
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
		
		// With no stamps nothing else calls EndLoginBonusStamp, so it is called here; 0 >= 0 then
		// resets the data and leaves.
		if (ll.stamp_login_bonuses.Length == 0)
		{
			EndLoginBonusStamp();
		}
	}
	
	private void OnWaitComplete()
	{
		wait_touch = false;
		
		loginCount += 1;
		
		goLoginBonusStamp.GetComponent<LoginBonusStamp>().OnCompleteAction(gameObject, "EndLoginBonusStamp");
	}
	
	void OnClick()
	{
		if(wait_touch)
		{
			return;
		}
		
	}
	
	
	private void EndLoginBonusStamp()
	{
		if(goLoginBonusStamp != null)
		{
			UnityEngine.Object.Destroy(goLoginBonusStamp);
			goLoginBonusStamp		= null;
		}
		
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		
		// With three stamps, only the third call (loginCount 3) resets the stamp data and closes;
		// earlier calls only free the loop.
		if(loginCount >= ll.stamp_login_bonuses.Length)
		{
			ll.ResetStampLoginBonus();
			
			SequenceManager.Instance.ShowHeader();
			SequenceManager.Instance.ShowFooter();
			
			this.TouchBack();
		}
	}
}
