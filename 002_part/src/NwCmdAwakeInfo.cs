using UnityEngine;
using LitJson;

// アウェイク情報取得
public class NwCmdAwakeInfo : NwCmdBase
{
	//----------------------------------------------------
	// Constructor
	//----------------------------------------------------
	public NwCmdAwakeInfo()
	{
	}
	
	//----------------------------------------------------
	// public function 
	//----------------------------------------------------
	// execute
	public void ExecCmd()
	{
		// Initialize common params
		Init();
		
		// No Command specifical params
		
		// execute
		Exec();
	}
	
	//----------------------------------------------------
	// implimentation of virtual function 
	//----------------------------------------------------
	
	// extract specifical data
	protected override int MakeData(JsonData data)
	{		
		// get user_awake's instance
		LdbMyPlayer ldb_user_awake = LDBManager.Instance.GetTable<LdbMyPlayer>();
		
		// response process for user_awake
		ldb_user_awake.ResponseAwakeInfo(data["data"]);
		
		// Always returns 0; only data["data"] is passed to the player table.
		return 0;
	}
	
}
