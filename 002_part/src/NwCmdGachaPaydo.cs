/*
 * Runs a paid gacha. It sends the gacha id, the item used with its count and param, a retry count
 * and a discount rate, then applies the reply to the gacha and user tables.
 */
using UnityEngine;


/// <summary>
/// 有料ガチャ実行
/// </summary>
public class NwCmdGachaPaydo : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaPaydo() : base()
	{
	}

    public void ExecCmd( int gacha_id, int use_item_id, int use_item_num , int use_item_param, int retry_count, int discount_gb_rate)
    {
		// 初期化
		Init();

		SetIntParam( "gacha_id", gacha_id );
        SetIntParam( "use_item_id", use_item_id );
        SetIntParam( "use_item_num", use_item_num);
        SetIntParam( "use_item_param", use_item_param );
		SetIntParam( "retry_count", retry_count );
        SetIntParam( "discount_gb_rate", discount_gb_rate );
        
		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGachaPay( data["data"] );
        
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // After the gacha table is updated, the same "data" object is read again under key "06"
        // for the premium member player limit.
        user.UpdateToPremiumMemberPlayerMax( data["data"], "06" );        
                	
        return 0;
    }
    
}
