/*
 * Opens treasure boxes for an event, sending box type, count, keys and GB used. The reply's "data"
 * node goes to LdbUser.ResponseTreasureOpen.
 */
using LitJson;

public class NwCmdTreasureOpen : NwCmdBase 
{
	public NwCmdTreasureOpen()
	{
	}
	
	public void ExecCmd( int event_id , int box_type , int open_num  , int use_key_num, int use_gb_num )
	{
		  Init();
          SetIntParam( "event_id" , event_id ); 
          SetIntParam( "box_type" , box_type ); 
          SetIntParam( "open_num" , open_num ); 
          SetIntParam( "use_key_num" , use_key_num ); 
          SetIntParam( "use_gb_num" , use_gb_num ); 
          
          // A "rand" string from LdbGame.MakeRandomCode is added after the five int parameters, so
          // each open request carries a freshly generated code.
          LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();
          SetStrParam("rand", ldb.MakeRandomCode());
          Exec();
	}

	
	protected override int MakeData( JsonData data )
    {
        LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();
        ldb.ResponseTreasureOpen( data["data"] ); 
        return 0 ;
    }
	
}
