/*
 * Plays the animated league-change result. The league label slides in, its number pulses and
 * switches to the next or previous league, and then a promotion or demotion text sprite drops onto
 * the label and pushes it aside. Action picks the rank-up or rank-down coroutine, and each step
 * sets the inherited waitTime before awaiting the base class's _wait, so the timing fields set the
 * pacing and Skip zeroes them. Only promotion creates two overlay effect cameras and finishes with
 * a tutorial balloon, whose dismissal either ends the effect or shows the next button.
 * TouchEffectNextButton destroys those cameras before the base class destroys this object.
 */
using UnityEngine;
using System.Collections;
using System;

public class LeagueChangeEffect : LeagueResultEffect
{
    public GameObject leagueContents;
    public GameObject leagueSprite;
    public GameObject leagueNumber;
    public GameObject rankChange;
    
    /// <summary>
    /// Instantiated twice on rank-up; each instance is searched for children named eff_No19,
    /// eff_No13 and eff_No15, and any that are missing are skipped.
    /// </summary>
    public GameObject effectCameraPrefab;
    
    /// <summary>
    /// Durations in seconds for each stage; Skip sets all of them to zero so that later stages
    /// finish at once.
    /// </summary>
    public float leagueMoveTime;
    public float leagueCountTime;
    public float rankMoveTime;
    public float collisionActionTime;
    public float flashEffectTime;
    
    public ViewportAdjuster viewportAdjuster;
    GameObject effectCamera1;
    GameObject effectCamera2;
    
    /// <summary>
    /// Read by HideSecretary after the rank-up tutorial: when true, the effect finishes without
    /// waiting for the next button.
    /// </summary>
    bool inLeagueTop;
    /// <summary>
    /// Shows the backdrop and guideline, then starts one of the two sequences: with isRankUp true,
    /// _actionRankUp counts up to league + 1; otherwise _actionRankDown counts down to league - 1.
    /// </summary>
    public void Action(int league, bool isRankUp, bool _inLeagueTop = false)
    {
        this.inLeagueTop = _inLeagueTop;
        background.SetActive(true);
        guideline.SetActive(true);
		if (isRankUp)
		{
			StartCoroutine("_actionRankUp", league);
		}
		else
		{
			StartCoroutine("_actionRankDown", league);
		}
	}
	
	IEnumerator _actionRankUp(int league)
	{
		// The cameras sit at x = 1000 and x = -1000, away from the UI, and clear only depth so
		// they draw over lower cameras; depths 4 and 6 make the second camera draw above the
		// first.
		effectCamera1 = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		effectCamera1.transform.localPosition = new Vector3(1000f, 0f, 0f);
		effectCamera1.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera1.GetComponent<Camera>().depth = 4f;
		viewportAdjuster.SetCameraViewport(effectCamera1);
		effectCamera2 = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		effectCamera2.transform.localPosition = new Vector3(-1000f, 0f, 0f);
		effectCamera2.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera2.GetComponent<Camera>().depth = 6f;
		viewportAdjuster.SetCameraViewport(effectCamera2);
		
		leagueContents.SetActive(true);
		leagueNumber.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
		leagueNumber.SendMessage("SetNumber", league, SendMessageOptions.DontRequireReceiver);
		
		CenteringLeague();
		// MoveFrom starts the contents 640 local units to the right and moves them back;
		// iTween.Stop and the explicit zero then pin the final position, whatever the tween
		// reached.
		iTween.MoveFrom(leagueContents, iTween.Hash("time", leagueMoveTime, "x", 640, "islocal", true));
		waitTime = leagueMoveTime;
		yield return StartCoroutine("_wait");
		iTween.Stop(leagueContents);
		leagueContents.transform.localPosition = Vector3.zero;
		
		iTween.ScaleTo(leagueNumber, iTween.Hash("time", leagueCountTime, "x", 1.2f, "y", 1.2f, "islocal", true));
		waitTime = leagueCountTime;
		
		yield return StartCoroutine("_wait");
		
		// The number changes at the peak of the 1.2 scale pulse, and CenteringLeague runs again so
		// the row stays centred with the new number's TotalWidth.
		leagueNumber.SendMessage("SetNumber", league + 1, SendMessageOptions.DontRequireReceiver);
		CenteringLeague();
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.ScoreEffect);
		
		// These two waits set no waitTime, so each again lasts leagueCountTime: one hold at 1.2
		// scale, then the shrink back to 1.
		yield return StartCoroutine("_wait");
		
		iTween.ScaleTo(leagueNumber, iTween.Hash("time", leagueCountTime, "x", 1f, "y", 1f, "islocal", true));
		
		yield return StartCoroutine("_wait");
		iTween.Stop(leagueNumber);
		leagueNumber.transform.localScale = Vector3.one;
		
		rankChange.SetActive(true);
		rankChange.GetComponent<UISprite>().spriteName = "result_text_league-shokaku";
		rankChange.GetComponent<UISprite>().MakePixelPerfect();
		rankChange.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
		rankChange.transform.localPosition = new Vector3(0f, -480f, 0f);
		
		// With a top pivot, the text stops with its top edge at minus half the height of the
		// contents' bounds; for contents 200 high, target is -100. easeInExpo makes the text speed
		// up into that point.
		float target = -NGUIMath.CalculateRelativeWidgetBounds(leagueContents.transform).size.y * .5f;
		iTween.MoveTo(rankChange, iTween.Hash("time", rankMoveTime, "y", target, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
		waitTime = rankMoveTime;
		
		yield return StartCoroutine("_wait");
		
		iTween.Stop(rankChange);
		rankChange.transform.localPosition = new Vector3(0f, target, 0f);
		
		// Impact flash under the first effect camera, forced to y = 0; it is shown only during the
		// collision move and hidden afterwards.
		Transform eff_No19 = effectCamera1.transform.Find("eff_No19");
		if (eff_No19 != null)
		{
			eff_No19.gameObject.SetActive(true);
			
			Vector3 pos = eff_No19.localPosition;
			pos.y = 0f;
			eff_No19.localPosition = pos;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDamage1);
		
		// Switching to a centre pivot before the collision move lets the text settle at y = 0
		// while the league contents are pushed up to y = 140.
		rankChange.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		iTween.MoveTo(rankChange, iTween.Hash("time", collisionActionTime, "y", 0, "islocal", true));
		iTween.MoveTo(leagueContents, iTween.Hash("time", collisionActionTime, "y", 140, "islocal", true));
		waitTime = collisionActionTime;
		yield return StartCoroutine("_wait");
		
		iTween.Stop(rankChange);
		iTween.Stop(leagueContents);
		rankChange.transform.localPosition = Vector3.zero;
		leagueContents.transform.localPosition = new Vector3(0f, 140f, 0f);
		
		if (eff_No19 != null)
		{
			eff_No19.gameObject.SetActive(false);
		}
		
		Transform eff_No13 = effectCamera1.transform.Find("eff_No13");
        if (eff_No13 != null)
		{
			eff_No13.gameObject.SetActive(true);
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.ResultWin);
		
		waitTime = flashEffectTime;
		yield return StartCoroutine("_wait");
		
		Transform eff_No15 = effectCamera2.transform.Find("eff_No15");
        if (eff_No15 != null)
		{
			eff_No15.gameObject.SetActive(true);
		}
		
		// Registers the two handlers with the tutorial manager in this order and starts it:
		// ShowSecretary shows the balloon, and HideSecretary ends the tutorial and continues the
		// result.
		TutorialManager.AddMethodOnClick(ShowSecretary);
		TutorialManager.AddMethodOnClick(HideSecretary);
		TutorialManager.StartTutorial();
	}
	
	/// <summary>
	/// Shows message 531 in a small secretary balloon moved to y = -300, turns off the grey
	/// overlay's sprite, and hides the guideline and next button while the balloon is up.
	/// </summary>
	private void ShowSecretary()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		string text_look_here_this_is_your_rank = ldbMessage.GetMessage(531);
        
		GameObject balloonObj = TutorialManager.ShowTheSmallSecretarySayingThat(text_look_here_this_is_your_rank);
        Vector3 pos = balloonObj.transform.localPosition;
        pos.y = -300f;
		balloonObj.transform.localPosition = pos;
		
		TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
    	
        guideline.SetActive(false);
        nextButton.SetActive(false);
	}
	
	/// <summary>
	/// Ends the tutorial without updating its flag; at the league top it finishes the effect
	/// straight away, otherwise it shows the next button.
	/// </summary>
	private void HideSecretary()
	{
		TutorialManager.FinalizeTutorialNotUpdateFlag();
		
        if (inLeagueTop)
        {
            TouchEffectNextButton();
        }
        else
        {
            nextButton.SetActive(true);
        }
	}
	
	/// <summary>
	/// Mirrors _actionRankUp without effect cameras, flashes or tutorial. The number drops to
	/// league - 1, and the demotion text falls from y = 480 with a bottom pivot to plus half the
	/// contents' height, then pushes the contents down to y = -140.
	/// </summary>
	IEnumerator _actionRankDown(int league)
	{
		leagueContents.SetActive(true);
		leagueNumber.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
		leagueNumber.SendMessage("SetNumber", league, SendMessageOptions.DontRequireReceiver);
		
		CenteringLeague();
		iTween.MoveFrom(leagueContents, iTween.Hash("time", leagueMoveTime, "x", 640, "islocal", true));
		waitTime = leagueMoveTime;
		yield return StartCoroutine("_wait");
		iTween.Stop(leagueContents);
		leagueContents.transform.localPosition = Vector3.zero;
		
		iTween.ScaleTo(leagueNumber, iTween.Hash("time", leagueCountTime, "x", 1.2f, "y", 1.2f, "islocal", true));
		waitTime = leagueCountTime;
		yield return StartCoroutine("_wait");
		
		leagueNumber.SendMessage("SetNumber", league - 1, SendMessageOptions.DontRequireReceiver);
		CenteringLeague();
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.ScoreEffect);
		
		yield return StartCoroutine("_wait");
		
		iTween.ScaleTo(leagueNumber, iTween.Hash("time", leagueCountTime, "x", 1f, "y", 1f, "islocal", true));
		
		yield return StartCoroutine("_wait");
		
		iTween.Stop(leagueNumber);
		leagueNumber.transform.localScale = Vector3.one;
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.ResultLose);
		
		rankChange.SetActive(true);
		rankChange.GetComponent<UISprite>().spriteName = "result_text_league-koukaku";
		rankChange.GetComponent<UISprite>().MakePixelPerfect();
		rankChange.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
		rankChange.transform.localPosition = new Vector3(0f, 480f, 0f);
		
		float target = NGUIMath.CalculateRelativeWidgetBounds(leagueContents.transform).size.y * .5f;
		iTween.MoveTo(rankChange, iTween.Hash("time", rankMoveTime, "y", target, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
		waitTime = rankMoveTime;
		
		yield return StartCoroutine("_wait");
		
		iTween.Stop(rankChange);
		rankChange.transform.localPosition = new Vector3(0f, target, 0f);
		rankChange.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		iTween.MoveTo(rankChange, iTween.Hash("time", collisionActionTime, "y", 0, "islocal", true));
		iTween.MoveTo(leagueContents, iTween.Hash("time", collisionActionTime, "y", -140, "islocal", true));
		waitTime = collisionActionTime;
		yield return StartCoroutine("_wait");
		
		iTween.Stop(rankChange);
		iTween.Stop(leagueContents);
		rankChange.transform.localPosition = Vector3.zero;
		leagueContents.transform.localPosition = new Vector3(0f, -140f, 0f);
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.LeagueDown);
		
		guideline.SetActive(false);
		nextButton.SetActive(true);
	}
	
	/// <summary>
	/// Zeroing the stored durations as well as waitTime ends the current wait on its next check and
	/// lets every later stage pass without delay.
	/// </summary>
	protected override void Skip()
	{
		base.Skip();
		
		leagueMoveTime = 0f;
		leagueCountTime = 0f;
		rankMoveTime = 0f;
		collisionActionTime = 0f;
		flashEffectTime = 0f;
	}
	
	/// <summary>
	/// The effect cameras are destroyed first because they were instantiated without a parent, not
	/// under this object; the base call then marks the touch and destroys this object, which fires
	/// onFinish.
	/// </summary>
	protected override void TouchEffectNextButton()
	{
		Destroy(effectCamera1);
		Destroy(effectCamera2);
		
		base.TouchEffectNextButton();
	}
	
	/// <summary>
	/// Treats leagueSprite's x scale as its width and lays out the label and number as one row
	/// centred on x = 0. For example, a width of 200 and a number TotalWidth of 100 give a total of
	/// 300, so the label goes to x = -150 and the number to x = 50 plus half of digit_interval.
	/// </summary>
	private void CenteringLeague()
	{
		float total_width = leagueSprite.transform.localScale.x + leagueNumber.GetComponent<DisplayNumber>().TotalWidth;
		float x = -total_width * .5f;
		
		Vector3 l_pos = leagueSprite.transform.localPosition;
		l_pos.x = x;
		leagueSprite.transform.localPosition = l_pos;
		
		x += leagueSprite.transform.localScale.x;
		
		l_pos = leagueNumber.transform.localPosition;
		l_pos.x = x + leagueNumber.GetComponent<DisplayNumber>().digit_interval * .5f;
		leagueNumber.transform.localPosition = l_pos;
	}
	
}
