/*
 * Requests the drop rates of one gacha by gacha_id and passes the reply's "data" object to
 * LdbGacha.ResponseGetGachaProbabilityt.
 */
using UnityEngine;

/// <summary>
/// ガチャ排出確率取得
/// </summary>
public class NwCmdGachaProbability : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaProbability () : base()
	{
	}

    public void ExecCmd(int gacha_id)
    {
		// 初期化
		Init();

		SetIntParam( "gacha_id", gacha_id );
		
		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {        
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGetGachaProbabilityt( data["data"] );
        
        return 0;
    }
}
