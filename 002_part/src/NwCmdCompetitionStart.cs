/*
 * Sends the competition-start request and keeps its response for a later opponent setup. ExecCmd
 * puts the CP to spend, the competition event's id, the current adversary's user id and the stored
 * random code into the request before Exec sends it. MakeData stores the full response in _data
 * and passes its data node to the user and competition tables. SetupOpponent reads that stored
 * node, so it works only after MakeData has run. When the value under "00" is 0 it loads the
 * opponent players and team info; otherwise it saves that value as the game error code.
 */
using LitJson;

public class NwCmdCompetitionStart : NwCmdBase
{
	JsonData _data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NwCmdCompetitionStart()
	{
	}

	/// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		Init();
		
		LdbEvent table = LDBManager.Instance.GetTable<LdbEvent>();
                            
		LdbEvent.EventInfo eventInfo = table.SearchEvent(LdbEvent.Event_Type.Competition);

		LdbCompetition compe = LDBManager.Instance.GetTable<LdbCompetition>();
		SetIntParam("cp", compe.use_cp);
		SetIntParam("event_id", eventInfo.event_id);
		SetIntParam("aite_user_id", compe.current_adversary.user_id);

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", game.nw_random_code);

        Exec();
    }
	
    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
		_data = data;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameStart(data["data"]);
		
		LdbCompetition compe = LDBManager.Instance.GetTable<LdbCompetition>();
		compe.ResponseCompetitionStart(data["data"]);
		
        return 0;
    }

	/// <summary>
    /// 対戦相手設定
   	/// </summary>
	void _setup_opponent(JsonData json_data)
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
 		int ret = (int)json_data["00"];
		if(ret == 0)
		{
			table.SetupOpponentPlayers_Competition(json_data);
			table.SetupOpponentTeamInfo_Competition(json_data);
		}
		else
		{
			table.game_error_code = ret;
		}
	}
	
	/// <summary>
    /// 対戦相手設定
   	/// </summary>
	public void SetupOpponent()
	{
		_setup_opponent(_data["data"]);
	}
}
