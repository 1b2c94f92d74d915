/*
 * Claims the player from a daily gacha. ExecCmd sends the daily gacha id with a unique_id, and
 * MakeData clears that id before handing the reply's "data" object to
 * LdbGacha.ResponseGachaDailyGetPLayer.
 */
using UnityEngine;

/// <summary>
/// ガチャデイリー選手取得
/// </summary>
public class NwCmdGachaDailyGetPlayer : NwCmdBase
{	/// <summary>
	/// 通信初回時間
	/// 再通信時は初回の値を使い回す
	/// </summary>
	private string first_send_time = string.Empty;


	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaDailyGetPlayer () : base()
	{
	}

    //************************************
    // 通信データをセットする
    //************************************

    public void SetFirstSendTime()
    {
        first_send_time = NetworkManager.GetUnixTime().ToString();
    }
        
    public void ExecCmd( int daily_gacha_id ) 
    {
        // 初期化
        Init();

        // 初回送信時間が空だったらセット
        if( string.IsNullOrEmpty( first_send_time ) )
        {
            // The timestamp is kept across retries until a reply is processed. A resent request
            // therefore carries the same unique_id, and the next claim gets a new one.
            SetFirstSendTime();
        }

		SetIntParam( "daily_gacha_id", daily_gacha_id );     
        SetStrParam("unique_id", first_send_time );	
        // 実行
        Exec();
    }
    
    protected override int MakeData(LitJson.JsonData data)
    {
        //送信完了したのでuniqueIDを初期状態に戻しておく
        first_send_time = string.Empty;

        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        gacha.ResponseGachaDailyGetPLayer( data["data"] );
        
        return 0;
    }
}
