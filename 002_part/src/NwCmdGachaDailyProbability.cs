/*
 * Requests the drop rates of a daily gacha for the given support nationality and club ids, and
 * passes the reply's "data" object to LdbGacha.ResponseGetGachaDailyProbabilityt.
 */
using UnityEngine;

/// <summary>
/// デイリーガチャ排出確率取得
/// </summary>
public class NwCmdGachaDailyProbability : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaDailyProbability () : base()
	{
	}

    public void ExecCmd(int daily_gacha_id,int[] nationality_ids, int[] club_ids)
    {
		// 初期化
		Init();

		SetIntParam( "daily_gacha_id", daily_gacha_id );
		// Empty id arrays are passed on as they are, unlike the match result commands, which
		// substitute [-1].
		SetArrayParam( "support_nationality_ids", nationality_ids, false );
		SetArrayParam( "support_club_ids", club_ids, false);
		
		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {        
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGetGachaDailyProbabilityt( data["data"] );
        
        return 0;
    }
}
