/*
 * Result screen for league win points. Awake sets the header icon by match result, loads the
 * contents prefab and runs its Init, and registers Action with SwitchEffectManager. Action clears
 * that hook and starts the contents animation. When the contents report back, the screen either
 * leaves at once or enables the next button.
 */
using UnityEngine;
using System.Collections;

public class ui_result_win_point : SeqBase
{
	public UISprite headerIconSprite;
	public SwitchableButton nextButton;
	public GameObject contentsParent;

	private GameObject contents;

	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();
		// Action clears comp_in_func on its first call, so the animation is started only once.
		SwitchEffectManager.Instance.comp_in_func = Action;
		
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		switch (lg.result)
		{
			case LdbGame.GameResult.WIN:
				headerIconSprite.spriteName = "icon_result_win";
				break;
				
			case LdbGame.GameResult.DRAW:
				headerIconSprite.spriteName = "icon_result_draw";
				break;
				
			case LdbGame.GameResult.LOSE:
				headerIconSprite.spriteName = "icon_result_lose";
				break;
		}
		headerIconSprite.MakePixelPerfect();
		
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		// More than 10 rewards in the league that was played counts as wide. The "2" prefab is
		// only used when the game is also a ranking game.
		bool isWideReward = (ll2.rewards[ll2.before_league_id - 1].Length > 10);
		
		string path = "Prefabs/UI_Parts/ResultWinPoint/ResultWinPointContents";
		if (ll2.is_ranking_game)
		{
			if (isWideReward)
			{
				path += "2";
			}
		}
		contents = NGUITools.AddChild(contentsParent, Resources.Load(path) as GameObject);
		contents.GetComponent<ResultWinPointContents>().onFinish = OnActionFinish;
		contents.GetComponent<ResultWinPointContents>().Init(ll2.is_ranking_game, isWideReward);

	}

	void Start()
	{
		// The button stays disabled until OnActionFinish enables it.
		nextButton.isEnabled = false;
	}

	private void Action()
	{
		SwitchEffectManager.Instance.comp_in_func = null;
		
		contents.GetComponent<ResultWinPointContents>().Action();
	}

	private void OnActionFinish(bool changeSequence)
	{
		// After a league change effect the screen leaves by itself. Otherwise the player uses the
		// next button.
		if (changeSequence)
		{
			TouchNextButton();
		}
		else
		{
			nextButton.isEnabled = true;
		}
	}

	private void TouchNextButton()
	{
		if (SequenceManager.Instance.IsChanging()) {return;}

		StartCoroutine("_changeSequence");
	}

	private IEnumerator _changeSequence()
	{
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		// If the network league data is not ready, a connecting popup stays open, polled once a
		// frame, until is_ready_network_league turns true.
		if (!lg.is_ready_network_league)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", 
			                                                                          new Vector3(0, 0, -10),
			                                                                          this);
			while (!lg.is_ready_network_league)
			{
				yield return null;
			}
			
			popup.GetComponent<SeqPopup>().Close();
		}

		ReturnSequenceManager.ReturnFromMatch(this);
	}
}
