/*
 * Requests the gacha list with no parameters of its own and passes the reply's "data" object to
 * LdbGacha.ResponseNetwork.
 */
using UnityEngine;

/// <summary>
/// ガチャリスト送信クラス
/// </summary>
public class NwCmdGacha : NwCmdBase
{

	//************************************
	/// コンストラクタ
	//************************************

	public NwCmdGacha() : base()
	{
	}
	

	public void ExecCmd()
	{
        // 初期化
        Init();

        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {        
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseNetwork( data["data"] );
        
        return 0;
    }
    
    
}
