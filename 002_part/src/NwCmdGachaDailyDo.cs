/*
 * Runs a daily gacha draw. It sends the gacha id, discount rate and fever flag as int parameters,
 * then passes the reply's "data" object to LdbGacha.ResponseGachaDaily.
 */
using UnityEngine;

/// <summary>
/// ガチャデイリー 実行
/// </summary>
public class NwCmdGachaDailyDo : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaDailyDo () : base()
	{
	}

    public void ExecCmd(int gacha_id ,int discount_gb_rate, int fever_flag)
    {
		// 初期化
		Init();

		SetIntParam( "gacha_id", gacha_id );
		SetIntParam( "discount_gb_rate", discount_gb_rate);
		SetIntParam( "fever_flag", fever_flag);
	
		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {        
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGachaDaily( data["data"] );
        
        return 0;
    }
}
