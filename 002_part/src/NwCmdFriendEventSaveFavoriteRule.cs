/*
 * Saves a friend event rule set as a favorite. It applies the same clamps as event registration
 * and sends the rules and event name without a unique_id; the reply's "data" object goes to
 * LdbFriendEvent.ResponseSaveFavoriteRule.
 */
using UnityEngine;

/// <summary>
/// フレンドイベント 
/// </summary>
public class NwCmdFriendEventSaveFavoriteRule : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventSaveFavoriteRule (): base()
	{

	}

    public void ExecCmd(int rule_weather_id, int rule_target, int rule_user_max, string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3, string rule_event_name)
    {
		// 初期化
		Init();
		
		// Negative weather, type and param values become 0. rule_target and rule_user_max pass
		// through unchanged.
		if(0 > rule_weather_id){
			rule_weather_id= 0;
		}
		
		if(string.IsNullOrEmpty(rule_key_number)){
			rule_key_number = string.Empty;
			
		}else{
			int n=0;
			// Key numbers that int.TryParse rejects, such as "abc", are replaced by an empty
			// string. Accepted ones are sent with their original text.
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
		
		SetIntParam( "rule_weather_id", rule_weather_id );
		SetIntParam( "rule_target", rule_target );
		SetIntParam( "rule_user_max", rule_user_max );
		SetStrParam( "rule_key_number", rule_key_number );
		SetIntParam( "rule_type", rule_type );
		SetIntParam( "rule_param1", rule_param1 );
		SetIntParam( "rule_param2", rule_param2 );
		SetIntParam( "rule_param3", rule_param3 );
		SetStrParam( "event_name", rule_event_name );
        Exec();
    }

    protected override int MakeData(LitJson.JsonData data)
    {
        LdbFriendEvent fevent  = LDBManager.Instance.GetTable<LdbFriendEvent>();
        fevent.ResponseSaveFavoriteRule( data["data"] );
        return 0;
    }
}
