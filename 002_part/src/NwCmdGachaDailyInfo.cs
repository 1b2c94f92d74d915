/*
 * Requests daily gacha information with no parameters of its own and passes the reply's "data"
 * object to LdbGacha.ResponseGachaDailyInfo.
 */
using UnityEngine;

/// <summary>
/// ガチャデイリー　情報
/// </summary>
public class NwCmdGachaDailyInfo : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaDailyInfo () : base()
	{
	}

    public void ExecCmd()
    {
		// 初期化
		Init();

		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {        
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGachaDailyInfo( data["data"] );
        
        return 0;
    }
}
