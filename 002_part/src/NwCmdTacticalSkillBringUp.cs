/*
 * Sends a tactical skill bring-up request built from three int arrays plus a game id and a
 * w_type_id, then hands the reply's "data" node to LdbTacticalSkill.ResponseBringUpSkill. ExecCmd
 * resets and fills the request parameters, then calls Exec. MakeHashSource turns those same
 * parameters into one "key=value&" string and records the included key names in hkeys. The array
 * entries are placed after the scalar ones.
 */
using System.Collections;
using System;
using LitJson;

public class NwCmdTacticalSkillBringUp : NwCmdBase 
{
	public NwCmdTacticalSkillBringUp()
	{
	}
	
	public void ExecCmd( int[] skill_ids , int[] exps , int[] exp_group_ids , int game_id , int w_type_id )
	{
		  Init();
          SetArrayParam( "skill_id" , skill_ids , true ); 
          SetArrayParam( "exp" , exps , true ); 
          SetArrayParam( "exp_group_id" , exp_group_ids , true ); 
          SetIntParam( "game_id" , game_id );
          SetIntParam( "w_type_id" , w_type_id );
          Exec();
	}

    /// <summary>
    /// The order is the six header fields, then every key without "[" with its value encoded, then
    /// the bracketed keys in three groups: skill_id, exp and exp_group_id. In those groups the key
    /// is encoded and the value is not.
    /// </summary>
    public override string MakeHashSource( int uid , string cver , string atime ,
                                           string device , string user_agent , string sid )
    {
        string param = ""
          + "uid=" + NetworkManager.Encode( uid.ToString() ) + "&"
          + "cver=" + NetworkManager.Encode( cver ) + "&"
          + "atime=" + NetworkManager.Encode( atime ) + "&"
          + "device=" + NetworkManager.Encode( device ) + "&"
          + "User-Agent=" + NetworkManager.Encode( user_agent ) + "&"
          + "sid=" + NetworkManager.Encode( sid ) + "&"
          ;
          hkeys = "uid,cver,atime,device,User-Agent,sid";	
          foreach ( DictionaryEntry pair in wwwParam ) 
          {
					
				string key = pair.Key.ToString();
		    //枠組み確保用のパラメータは排除
				if( key.Contains( "[") ) continue ;
				param = param + pair.Key + "=" +NetworkManager.Encode( pair.Value.ToString() ) +"&";
				hkeys += ( "," + pair.Key );            
            
          }
        //パラメータ配列に対する処理
         hkeys = hkeys +",skill_id";
         foreach ( DictionaryEntry pair in wwwParam ) 
          {
				string key = pair.Key.ToString();
				if( key.Contains( "skill_id" ) == false ) continue;
				param = param + NetworkManager.Encode( key ) + "=" + pair.Value.ToString() + "&";
          }
        
         // Matching "exp[" rather than "exp" keeps exp_group_id entries, which also contain "exp",
         // out of this group, so each of them appears only once, under exp_group_id.
         hkeys = hkeys +",exp";
         foreach ( DictionaryEntry pair in wwwParam ) 
         {
			  string key = pair.Key.ToString();
			  if( key.Contains( "exp[" ) == false ) continue;
			  param = param + NetworkManager.Encode( key ) + "=" + pair.Value.ToString() + "&";
         }
       
        
        // hkeys gets each array name once, however many entries that array has.
        hkeys = hkeys +",exp_group_id";
         foreach ( DictionaryEntry pair in wwwParam ) 
         {
			  string key = pair.Key.ToString();
			  if( key.Contains( "exp_group_id" ) == false ) continue;
			  param = param + NetworkManager.Encode( key ) + "=" + pair.Value.ToString() + "&";
         }
         
         
        //最後の文字列削除
        if( param.Length > 0 ) param = param.Substring( 0 , param.Length  -1 );
        
        // Within each group, entries follow the enumeration order of wwwParam. The last "&" has
        // already been cut off, so the string ends on a value.
        return param ;
    }
	

	
	protected override int MakeData( JsonData data )
    {
        LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        ldb.ResponseBringUpSkill( data["data"] ); 
        return 0 ;
    }
	
}
