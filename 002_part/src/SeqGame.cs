/*
 * The in-game sequence screen. Awake hides the header and footer. In normal play, Start waits for
 * the sequence transition to finish and then hands this object to SequenceManager.StartGame. In
 * debug mode a panel lets scores be set by hand, and TouchNextButton writes them into the LdbGame
 * table. FinishGame then picks the next screen from tutorial state, the match result and event
 * checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SeqGame : SeqBase
{
	public GameObject debug_panel = null;
	public UILabel label_score_1 = null;
	public UILabel label_score_2 = null;
	public bool is_debug = false;
	private int debug_score_1 = 0;
	private int debug_score_2 = 0;
	public UISprite spr_fade_mask = null;

	// Use this for initialization
	void Awake()
	{
		SequenceManager.Instance.HideHeader ();
		SequenceManager.Instance.HideFooter ();
		debug_panel.SetActive (false);
		// The manager's debug_skip_game flag forces debug mode even if is_debug was left false.
		if (SequenceManager.Instance.debug_skip_game) {
			is_debug = true;
		}
		if (is_debug) {
			debug_panel.SetActive (true);
		}
	}

	void Start()
	{
		if (!is_debug) {
			StartCoroutine(start_main_game());
		} else {
			// In debug mode the fade mask is switched off and no game is started.
			spr_fade_mask.enabled = false;
		}
	}

	IEnumerator start_main_game()
	{
		// The mask starts fully transparent so the screen is visible during the wait.
		spr_fade_mask.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		spr_fade_mask.alpha = 0.0f;

		// StartGame is deferred frame by frame until the sequence change finishes.
		while (SequenceManager.Instance.IsChanging ()) {
			yield return null;
		}
		SequenceManager.Instance.StartGame (this);

		SequenceManager.Instance.HideCommonBg ();
	}

	public void FinishGame()
	{
		SequenceManager.Instance.ShowCommonBg ();

		// This result screen is kept only when the next game is free. Unfinished tutorials go to
		// team select; otherwise a non-free next game goes to ui_pre_game.
		string next_seq = "ui_result_win1";
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		if( ldb_tutorial.GetFirstTutorialMode() != LdbTutorial.FirstTutorialMode.Finish ) {
			next_seq = "ui_tutorial_team_select";
		} else {
			LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
			ldb_game.SetResult();
			bool next_game_is_free;
			// Losses and draws replay the same opponent. Wins advance through NextGame, whose
			// return value decides whether the next game is free.
			if(	(ldb_game.result == LdbGame.GameResult.LOSE) ||
				(ldb_game.result == LdbGame.GameResult.DRAW) ) 
			{
				// if lose or draw, same opponent
				next_game_is_free = true;
			} else {
				// if win, next opponent
				next_game_is_free = ldb_game.NextGame();

				// check penetrate
				if (next_game_is_free && ldb_game.game_mode == LdbGame.GameMode.WORLD_TOUR) {
					var ldb_p	= LDBManager.Instance.GetTable<LdbPenetrateEvent>();		// ペネトレーションチェック(御前試合の発生チェック)
					if (ldb_p.OccurPenetrate
						&& ldb_game.sub_game_mode != LdbGame.SubGameMode.PENETRATE)
					{
						ldb_game.sub_game_mode = LdbGame.SubGameMode.PENETRATE;
						next_game_is_free = false;	// 御前試合
						ldb_game.game_counter++;
					}
				}
			}

			if( !next_game_is_free ) {
				next_seq = "ui_pre_game";
			} else {
				// Rental Team Revert
				LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
				// The rental team is reverted only on the free path, not before ui_pre_game.
				ldb_deck.RevertRentalPlayerCurDeck();
			}
		}

		ChangeSequence(next_seq, false, true);
	}

	void OnDestroy()
	{
	}

	void TouchNextButton()
	{
		if( SequenceManager.Instance.IsChanging() ) return;

		var ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		// The debug counters replace this match's team scores and are then added to the running
		// totals.
		ldb_game.my_team_info.score		= debug_score_1;
		ldb_game.op_team_info.score		= debug_score_2;

		ldb_game.my_score		+= ldb_game.my_team_info.score ;
		ldb_game.op_score		+= ldb_game.op_team_info.score ;

		// 先取のチェック
		bool	innings_end = false;
		// In LEAGUE every match counts as an innings end. In WORLD_TOUR and CUP it counts only if
		// the player outscores the opponent, so 2-2 does not. Other modes never do.
		switch( ldb_game.game_mode )
		{
		case LdbGame.GameMode.LEAGUE:
			innings_end = true;
			break;
		case LdbGame.GameMode.WORLD_TOUR:
		case LdbGame.GameMode.CUP:
			if( debug_score_1 > debug_score_2 ) {
				innings_end = true;
			}
			break;
		}
		

		if( innings_end )
		{
			// 得点時のみ抽選
			for (int i = 0; i < debug_score_1; i++) {
				int stock_type = ldb_game.LotStock (false);
				int num_count = ldb_game.GetStockCount (stock_type, false);
			}
		}

		// 対戦履歴記録
		if( ldb_game.game_mode == LdbGame.GameMode.FRIENDLY ) {
			// In FRIENDLY mode the history is cleared and replaced by one entry with an empty
			// event list.
			List<LANTEBEX.MatchEvent> event_list = new List<LANTEBEX.MatchEvent>();
			LdbFriend ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();
			ldb_friend.match_histories.Clear();
			LdbFriend.MatchHistory hist = new LdbFriend.MatchHistory(event_list);
			ldb_friend.match_histories.Add(hist);
		}

		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		// The network game-over call is skipped while the first tutorial is unfinished.
		if( ldb_tutorial.GetFirstTutorialMode() == LdbTutorial.FirstTutorialMode.Finish )
		{
			ldb_game.NetworkGameOver();
		}

		FinishGame();
	}

	void TouchScoreUp1()
	{
		debug_score_1++;
		label_score_1.text = debug_score_1.ToString();
	}

	void TouchScoreDown1()
	{
		// The counter is never decremented below zero, so the label never shows a negative score.
		if (debug_score_1 > 0) {
			debug_score_1--;
			label_score_1.text = debug_score_1.ToString();
		}
	}

	void TouchScoreUp2()
	{
		debug_score_2++;
		label_score_2.text = debug_score_2.ToString();
	}

	void TouchScoreDown2()
	{
		if (debug_score_2 > 0) {
			debug_score_2--;
			label_score_2.text = debug_score_2.ToString();
		}
	}
}
