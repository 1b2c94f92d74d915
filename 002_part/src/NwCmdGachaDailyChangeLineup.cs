/*
 * Changes the lineup of a daily gacha. ExecCmd sends the gacha id, a unique_id, the support
 * nationality and club id arrays, the gb value and the probability reference date. MakeData clears
 * the unique_id and passes the reply's "data" object to LdbGacha.ResponseGachaDailyChangeLineup.
 */
using UnityEngine;

/// <summary>
/// ガチャデイリー 編成変更
/// </summary>
public class NwCmdGachaDailyChangeLineup : NwCmdBase
{	/// <summary>
	/// 通信初回時間
	/// 再通信時は初回の値を使い回す
	/// </summary>
	private string first_send_time = string.Empty;
	
	
	//************************************
	// コンストラクタ
	//************************************
	
	public NwCmdGachaDailyChangeLineup () : base()
	{
	}
    //************************************
    // 通信データをセットする
    //************************************

    public void SetFirstSendTime()
    {
        first_send_time = NetworkManager.GetUnixTime().ToString();
    }
    
    public void ExecCmd( int daily_gacha_id,int[] nationality_ids, int[] club_ids, int gb)
    {
		// 初期化
		Init();
        
        // 初回送信時間が空だったらセット
        if( string.IsNullOrEmpty( first_send_time ) )
        {
            // A retry before a reply reuses the same unique_id. Only a processed reply clears it,
            // so the next change gets a new one.
            SetFirstSendTime();
        }

		SetIntParam( "daily_gacha_id", daily_gacha_id );
        SetStrParam( "unique_id", first_send_time);
		SetArrayParam( "support_nationality_ids", nationality_ids, false );
		SetArrayParam( "support_club_ids", club_ids, false);
		SetIntParam( "gb", gb);
		
		string reference_date = string.Empty;
		LdbGacha ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		
		// The reference date stays empty unless the loaded daily probability detail has a
		// non-empty reference_date.
		if( null != ldb_gacha.daily_probability_detail &&
		   !string.IsNullOrEmpty(ldb_gacha.daily_probability_detail.reference_date))
		{
			reference_date = ldb_gacha.daily_probability_detail.reference_date;
		}
		
		SetStrParam( "probability_reference_date", reference_date);
		
		// 実行
		Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {        
		//変更完了したのでuniqueIDを初期状態に戻しておく
		first_send_time = string.Empty;

        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGachaDailyChangeLineup( data["data"] );
        
        return 0;
    }
}
