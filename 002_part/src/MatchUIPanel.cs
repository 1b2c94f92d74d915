/*
 * Plays the match event banners. Each Start method activates a child object and restarts its
 * Animation with Stop then Play, and most of them start a coroutine that hides the object again
 * after a fixed wait. Initialize must run before StartChance, because it passes both emblem ids to
 * the DefenseBreakPanel on _chance and hides _chanceEffect. StartChance runs two one-second steps:
 * first the chance panel, then the effect with a sound. StartChange fills the substitution rows
 * for both sides from parallel name and position arrays, then plays the change animation.
 */
using UnityEngine;
using System.Collections;

public class MatchUIPanel : MonoBehaviour {
	/// <summary>
	/// Each of these objects needs an Animation component. _kickoff and _giveup are never activated
	/// or hidden by this class.
	/// </summary>
	public GameObject		_kickoff;
	public GameObject		_goal;
	public GameObject		_halftime;
	public GameObject		_remain;
	public GameObject		_timeup;
	public GameObject		_giveup;
	public GameObject		_foul;
	public GameObject		_offside;

	public GameObject[]		_half;
	public GameObject		_change;
	public GameObject		_chance;
	public GameObject		_chanceEffect;

	public Material			_chanceEffectPanel;
	public Material			_chanceEffectEmblem;

	public void Initialize( int home_emblem_id, int away_emblem_id )
	{
		_chance.GetComponent<DefenseBreakPanel>().Initialize( home_emblem_id, away_emblem_id );
		_chanceEffect.SetActive( false );
	}

	/// <summary>
	/// 試合開始.
	/// </summary>
	public void StartKickOff( int i )
	{
		// All half markers are hidden first. An index outside the array leaves them all hidden and
		// also skips the kickoff animation.
		foreach( var o in _half ){
			o.SetActive( false );
		}
		if( i >= 0 && i < _half.Length ){
			_half[i].SetActive( true );
			// Stopping first makes a repeated call replay the clip from its start instead of
			// leaving it running.
			_kickoff.GetComponent<Animation>().Stop();
			_kickoff.GetComponent<Animation>().Play( "KickOff" );
		}
	}

	/// <summary>
	/// 得点.
	/// </summary>
	public void StartGoal()
	{
		_goal.SetActive( true );
		_goal.GetComponent<Animation>().Stop();
		_goal.GetComponent<Animation>().Play( "Goal" );

		// Each call starts its own 4 s timer, so with goals at 0 s and 1 s the first timer hides
		// the banner at 4 s.
		StartCoroutine( waitGoal() );
	}
	private IEnumerator waitGoal()
	{
		yield return new WaitForSeconds( 4.0f );

		_goal.SetActive( false );
	}

	/// <summary>
	/// ハーフタイム.
	/// </summary>
	public void StartHalftime()
	{
		_halftime.SetActive( true );
		_halftime.GetComponent<Animation>().Stop();
		_halftime.GetComponent<Animation>().Play();

		StartCoroutine( _waitHalftime() );
	}
	private IEnumerator _waitHalftime()
	{
		yield return new WaitForSeconds( 4.0f );

		_halftime.SetActive( false );
	}


	/// <summary>
	/// 試合終了.
	/// </summary>
	public void StartTimeup()
	{
		_timeup.SetActive( true );
		_timeup.GetComponent<Animation>().Stop();
		_timeup.GetComponent<Animation>().Play();

		StartCoroutine( _waitTimeup() );
	}
	private IEnumerator _waitTimeup()
	{
		yield return new WaitForSeconds( 4.0f );

		_timeup.SetActive( false );
	}


	/// <summary>
	/// ロスタイム.
	/// </summary>
	public void StartRemain()
	{
		_remain.SetActive( true );
		_remain.GetComponent<Animation>().Stop();
		_remain.GetComponent<Animation>().Play();

		StartCoroutine( _waitRemain() );
	}
	private IEnumerator _waitRemain()
	{
		yield return new WaitForSeconds( 4.0f );

		_remain.SetActive( false );
	}



	/// <summary>
	/// 反則.
	/// </summary>
	public void StartFoul()
	{
		_foul.SetActive( true );
		_foul.GetComponent<Animation>().Stop();
		_foul.GetComponent<Animation>().Play();

		StartCoroutine( _waitFoul() );
	}
	private IEnumerator _waitFoul()
	{
		yield return new WaitForSeconds( 4.0f );

		_foul.SetActive( false );
	}

	/// <summary>
	/// オフサイド.
	/// </summary>
	public void StartOffside()
	{
		_offside.SetActive( true );
		_offside.GetComponent<Animation>().Stop();
		_offside.GetComponent<Animation>().Play();

		StartCoroutine( _waitOffside() );
	}
	private IEnumerator _waitOffside()
	{
		yield return new WaitForSeconds( 4.0f );

		_offside.SetActive( false );
	}


	/// <summary>
	/// チャンス
	/// </summary>
	public void StartChance( int side )
	{
		_chance.SetActive( true );
		_chance.GetComponent<DefenseBreakPanel>().SetPanel( side );
		_chance.GetComponent<Animation>().Stop();
		_chance.GetComponent<Animation>().Play();

		StartCoroutine( waitChance( side ) );
	}
	/// <summary>
	/// At 1 s the effect object replaces the chance panel, SetBreak runs for the same side, and the
	/// sound plays if a SoundManager instance exists. At 2 s the effect is hidden.
	/// </summary>
	private IEnumerator waitChance( int side )
	{
		yield return new WaitForSeconds( 1.0f );

		_chanceEffect.SetActive( true );
		_chance.GetComponent<DefenseBreakPanel>().SetBreak( side );

		if( SoundManager.Instance ){
			SoundManager.Instance.PlaySE( SoundManager.SeId.DefBreakEffect );
		}
		_chance.SetActive( false );

		yield return new WaitForSeconds( 1.0f );

		_chanceEffect.SetActive( false );
	}

	/// <summary>
	/// 途中リタイア.
	/// </summary>
	public void StartGiveup()
	{
		// Only restarts the default clip. Showing and hiding _giveup are not handled here.
		_giveup.GetComponent<Animation>().Stop();
		_giveup.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// 交代.
	/// </summary>
	public void StartChange( string[][] players, string[][] enemys, int[][] playersP, int[][] enemysP )
	{
		// Both side groups are hidden first, so when both arrays are empty the method returns with
		// nothing shown and _change is neither activated nor played.
		GameObject enemysObj = _change.transform.Find ("Enemys").gameObject;
		enemysObj.SetActive (false);
		GameObject playersObj = _change.transform.Find ("Players").gameObject;
		playersObj.SetActive (false);
		if (players.Length == 0 && enemys.Length == 0)
			return;

		// Position values from playersP and enemysP index this table, so they must be 0 to 5.
		string[] posTable = { "game_upper_obj02", "game_upper_obj03", "game_upper_obj04", "game_upper_obj05", "game_upper_obj06", "game_upper_obj07", };
		int setCnt = 0;

		// Rows 01 to 03 of both sides start hidden. Only rows that receive an entry are shown
		// again.
		for (int i = 0; i < 3; i++) {
			var o = playersObj.transform.Find ("0" + (i + 1).ToString ()).gameObject;
			o.SetActive (false);
			o = enemysObj.transform.Find ("0" + (i + 1).ToString ()).gameObject;
			o.SetActive (false);
		}

		if (players.Length != 0) {
			playersObj.SetActive (true);
			for (int i = 0; i < 3; i++) {
				// Rows are found by setCnt rather than i, so filled rows pack to the top: if entry
				// 0 is skipped and entry 1 is valid, entry 1 goes into row 01.
				var p = playersObj.transform.Find ("0" + (setCnt + 1).ToString ()).gameObject;
				// Only the first three entries are read. An entry is skipped when it is missing,
				// its outgoing name (index 0) is empty, or its outgoing position is -1. Index 1
				// holds the incoming name and position.
				if (i >= players.Length || players [i] [0] == string.Empty || playersP [i] [0] == -1)
					continue;

				GameObject inObj = p.transform.Find ("InObjs").gameObject;
				GameObject outObj = p.transform.Find ("OutObjs").gameObject;
				if (i >= players.Length)
					continue;
				setCnt++;
				SetPlayerNames (inObj.transform.Find ("InPlayerName").gameObject, players [i] [1]);
				SetPlayerNames (outObj.transform.Find ("OutPlayerName").gameObject, players [i] [0]);
				inObj.transform.Find ("InPosition").gameObject.GetComponent<UISprite> ().spriteName = posTable [playersP [i] [1]];
				outObj.transform.Find ("OutPosition").gameObject.GetComponent<UISprite> ().spriteName = posTable [playersP [i] [0]];
				p.SetActive (true);
			}
		}

		// Reset so the opposing side also fills from row 01.
		setCnt = 0;
		if (enemys.Length != 0) {
			enemysObj.SetActive (true);
			for (int i = 0; i < 3; i++) {
				var p = enemysObj.transform.Find ("0" + (setCnt + 1).ToString ()).gameObject;
				if (i >= enemys.Length || enemys [i] [0] == string.Empty || enemysP [i] [0] == -1)
					continue;
				GameObject inObj = p.transform.Find ("InObjs").gameObject;
				GameObject outObj = p.transform.Find ("OutObjs").gameObject;
				if (i >= enemys.Length)
					continue;
				setCnt++;
				SetPlayerNames (inObj.transform.Find ("InPlayerName").gameObject, enemys [i] [1]);
				SetPlayerNames (outObj.transform.Find ("OutPlayerName").gameObject, enemys [i] [0]);
				inObj.transform.Find ("InPosition").gameObject.GetComponent<UISprite> ().spriteName = posTable [enemysP [i] [1]];
				outObj.transform.Find ("OutPosition").gameObject.GetComponent<UISprite> ().spriteName = posTable [enemysP [i] [0]];
				p.SetActive (true);
			}
		}
		_change.SetActive( true );
		_change.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// Narrows the label horizontally when its scaled width exceeds 72. With x scale 20 and
	/// relativeSize.x 5 the width is 100, so s = 0.72 and the x scale becomes 14.4, giving a width
	/// of 72. The label is never enlarged, and the scale is not reset first, so the next name is
	/// measured at whatever scale the last one left.
	/// </summary>
	void SetPlayerNames(GameObject obj, string str)
	{
		UILabel nameLabel = obj.GetComponent<UILabel>();
		float maxWidth = 72f;
		if(null == nameLabel)
			return;
		nameLabel.text = str;
		Vector2 size = nameLabel.transform.localScale;
		if(maxWidth < size.x * nameLabel.relativeSize.x){
			float s = maxWidth / (size.x * nameLabel.relativeSize.x);
			size.x = size.x * s;
			nameLabel.transform.localScale = size;
		}
	}
}
