/*
 * Fills the post-match score sheet with one row per starting player for each side, then a bench
 * section listing only substitutes who came on. Awake first collects those substitutes, then lays
 * out the starters, places the bench header below the away column and adds the bench rows. The two
 * helpers read player in and out times from the native match plugin.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsPlayerScore : MonoBehaviour
{
	public GameObject playerScoreInfoPrefab;
	public GameObject myParent;
	public GameObject opParent;

	public GameObject benchInfoObject; //交代情報含んだ控え選手の親オブジェクト
	public GameObject myBenchParent;
	public GameObject opBenchParent;

	private List<int> sub_my_bench_list = new List<int>(); //交代している味方の控え選手リスト
	private List<int> sub_op_bench_list = new List<int>(); //交代している敵の控え選手リスト

	void Awake ()
	{
		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();

		int myMom = NativeMatchPlugin.Plugin_GetBestPlayer(LANTEBEX.TEAM_SIDE.HOME);
		int opMom = NativeMatchPlugin.Plugin_GetBestPlayer(LANTEBEX.TEAM_SIDE.AWAY);

		// The team whose best player has the higher evaluation (home on a tie) gets the
		// man-of-the-match mark, and only on that player's row.
		bool teamWin = NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.HOME, myMom) >= NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.AWAY, opMom);

		//交代控え選手取得
		SetBenchSubstitution();

		float y = 0f;
		for (int i = 0; i < ldgGame.my_players.Length; i++)
		{
			GameObject obj = NGUITools.AddChild(myParent, playerScoreInfoPrefab);
			obj.transform.localPosition = new Vector3(0f, y, 0f);

			// Side 0 is home, and any other value is away.
			bool isSubPlayer = GetIsSubstitution(i, 0);

			obj.GetComponent<PlayerScoreInfo>().Init(ldgGame.my_players[i], 
			                                         NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.HOME, i), 
			                                         true, 
			                                         teamWin && i == myMom, isSubPlayer);

			// Rows are 110 units apart, going down from y=0.
			y -= 110f;
		}
		y = 0f;
		for (int i = 0; i < ldgGame.op_players.Length; i++)
		{
			GameObject obj = NGUITools.AddChild(opParent, playerScoreInfoPrefab);
			obj.transform.localPosition = new Vector3(0f, y, 0f);

			bool isSubPlayer = GetIsSubstitution(i, 1);

			obj.GetComponent<PlayerScoreInfo>().Init(ldgGame.op_players[i],
			                                         NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.AWAY, i),
			                                         false,
			                                         !teamWin && i == opMom, isSubPlayer);
			// Away rows are mirrored after Init.
			obj.GetComponent<PlayerScoreInfo>().Reverse();

			y -= 110f;
		}

		//交代している控え選手がいなければ、控え選手枠は非表示。
		if (sub_my_bench_list.Count > 0 || sub_op_bench_list.Count > 0) {
			benchInfoObject.SetActive (true);
			Vector3 thisPos = benchInfoObject.transform.localPosition;
			thisPos.y = y - 70;
			benchInfoObject.transform.localPosition = thisPos;
			y -= 110f;
		}

		y = 0f;
		//GlobalでもらってきたListを元に、交代してきてる控え選手のみ順番に表示する。
		if (sub_my_bench_list.Count > 0) {
			for (int i = 0; i < sub_my_bench_list.Count; i++) {
				GameObject obj = NGUITools.AddChild (myBenchParent, playerScoreInfoPrefab);
				obj.transform.localPosition = new Vector3 (0f, y, 0f);
				
				bool isSubPlayer = true;
				int index = sub_my_bench_list[i];
				
				// Bench entries are stored as bench indices 0 to 4, so the plugin call and the
				// man-of-the-match check use index+11 as the player slot.
				obj.GetComponent<PlayerScoreInfo> ().Init (ldgGame.my_bench_players [index],
				                                           NativeMatchPlugin.Plugin_GetPlayerEvalPoint (LANTEBEX.TEAM_SIDE.HOME, index + 11),
				                                           true,
				                                           teamWin && (index + 11) == myMom, isSubPlayer, true);
				
				y -= 110f;
			}
		}

		y = 0f;
		if (sub_op_bench_list.Count > 0) {
			for (int i = 0; i < sub_op_bench_list.Count; i++) {
				GameObject obj = NGUITools.AddChild (opBenchParent, playerScoreInfoPrefab);
				obj.transform.localPosition = new Vector3 (0f, y, 0f);
				
				bool isSubPlayer = true;
				int index = sub_op_bench_list[i];

				obj.GetComponent<PlayerScoreInfo> ().Init (ldgGame.op_bench_players [index],
				                                           NativeMatchPlugin.Plugin_GetPlayerEvalPoint (LANTEBEX.TEAM_SIDE.AWAY, index + 11),
				                                           false,
				                                           !teamWin && (index + 11) == opMom, isSubPlayer, true);
				obj.GetComponent<PlayerScoreInfo> ().Reverse ();
				
				y -= 110f;
			}
		}
	}

	//交代情報があるかを判定
	bool GetIsSubstitution(int index, int side){

		bool isSubstitution = false;
		int outTime = 0;
		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();
		if(side == 0){
			outTime = NativeMatchPlugin.Plugin_GetPlayerOutTime(LANTEBEX.TEAM_SIDE.HOME, index);
		}else{
			outTime = NativeMatchPlugin.Plugin_GetPlayerOutTime(LANTEBEX.TEAM_SIDE.AWAY, index);
		}

		//後半の途中離脱(交代)は、PlayerOutTimeに90が代入される
		if(ldgGame.half_time != 0 && outTime < 90){
			isSubstitution = true;
		}

		return isSubstitution;
	}

	//交代している控え選手を収集。味方、敵分のリストを作成
	void SetBenchSubstitution(){
		
		// Plugin slots 11 to 15 are the five bench players, and each is stored as i-11.
		for (int i = 11; i < 16; i++) {

			int index = i - 11;

			//控え選手が交代イン(試合中の途中参加)している場合、その選手のIn時間は0より大きい
			int inTime = NativeMatchPlugin.Plugin_GetPlayerInTime(LANTEBEX.TEAM_SIDE.HOME, i);
			if(inTime > 0){
				sub_my_bench_list.Add(index);
			}

			// The home and away bench lists are filled in the same pass, so both stay in slot
			// order.
			float opInTime = NativeMatchPlugin.Plugin_GetPlayerInTime(LANTEBEX.TEAM_SIDE.AWAY, i);
			if(opInTime > 0f){
				sub_op_bench_list.Add(index);
			}
		}

	}

}
