/*
 * Sends a sell request for the given tactical skill ids and passes the reply's "data" node to
 * LdbTacticalSkill.ResponseSellSkill. MakeHashSource builds the same ordered "key=value&" string
 * as the other array commands, with one array group.
 */
using System.Collections;
using System;
using LitJson;

public class NwCmdTacticalSkillSellSkill : NwCmdBase 
{
	public NwCmdTacticalSkillSellSkill()
	{
	}
	
	public void ExecCmd( int[] skill_ids  )
	{
		  Init();
          SetArrayParam( "skill_id" , skill_ids , true ); 
          Exec();
	}

    /// <summary>
    /// The order is the header fields, then non-bracketed keys with their values encoded, then
    /// every key containing "skill_id" with the key encoded and the value raw. The trailing "&amp;"
    /// is stripped.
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
        
        //最後の文字列削除
        if( param.Length > 0 ) param = param.Substring( 0 , param.Length  -1 );
        
        return param ;
    }
	

	
	protected override int MakeData( JsonData data )
    {
        LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        ldb.ResponseSellSkill( data["data"] ); 
        return 0 ;
    }
	
}
