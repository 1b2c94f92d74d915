/*
 * Registers a new friend event. ExecCmd stamps a unique_id from the first send time, normalizes
 * the rule values and sends them with the event name. MakeData passes the reply's "data" object to
 * LdbFriendEvent.ResponseRegistEvent. Because nothing here clears first_send_time, one instance
 * keeps reusing its first unique_id.
 */
using UnityEngine;

/// <summary>
/// フレンド対戦登録送信
/// </summary>
public class NwCmdFriendEventRegistEvent : NwCmdBase
{
	/// <summary>
	/// 通信初回時間
	/// 再通信時は初回の値を使い回す
	/// </summary>
	private string first_send_time = string.Empty;


	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventRegistEvent (): base()
	{

	}
	//************************************
	// 通信データをセットする
	//************************************
	
	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

    public void ExecCmd(string event_name,int rule_weather_id, int rule_target, int rule_user_max, string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3)
    {
		// 初期化
		Init();
		if( string.IsNullOrEmpty( first_send_time ) )
		{
			SetFirstSendTime();
		}
		SetStrParam( "unique_id", first_send_time );    	
		// Negative weather, type and param values are clamped to 0. rule_target and rule_user_max
		// are sent unchanged.
		if(0 > rule_weather_id){
			rule_weather_id= 0;
		}
		
		if(string.IsNullOrEmpty(rule_key_number)){
			rule_key_number = string.Empty;
			
		}else{
			int n=0;
			// A non-numeric key number is sent as an empty string. A numeric one keeps its
			// original text rather than the parsed value, so "007" is sent as "007" and "12a" is
			// sent as empty.
			if(!int.TryParse(rule_key_number,out n)){
				rule_key_number= string.Empty;
			}
		}
		
		if( 0 > rule_type)
		{
			rule_type = 0;
		}
		
		if( 0 > rule_param1)
		{
			rule_param1 = 0;
		}
		
		if( 0 > rule_param2)
		{
			rule_param2 = 0;
		}
		
		if( 0 > rule_param3)
		{
			rule_param3 = 0;
		}	


		SetStrParam("event_name",event_name);
		SetIntParam( "rule_weather_id", rule_weather_id );
		SetIntParam( "rule_target", rule_target );
		SetIntParam( "rule_user_max", rule_user_max );
		SetStrParam( "rule_key_number", rule_key_number );
		SetIntParam( "rule_type", rule_type );
		SetIntParam( "rule_param1", rule_param1 );
		SetIntParam( "rule_param2", rule_param2 );
		SetIntParam( "rule_param3", rule_param3 );
        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        LdbFriendEvent fevent= LDBManager.Instance.GetTable<LdbFriendEvent>();
        fevent.ResponseRegistEvent( data["data"] );
        return 0;
    }
}
