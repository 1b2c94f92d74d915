using UnityEngine;
using LitJson;

// アリーナ情報取得
public class NwCmdArenaInfo : NwCmdBase
{
	//----------------------------------------------------
	// Constructor
	//----------------------------------------------------
	public NwCmdArenaInfo()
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
		// get arena's instance
		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();

		// response process for arena	
		ldb_arena.ResponseInfo(data["data"]);

		// MakeData always returns 0 here; the response body is handed whole to the arena table, so
		// missing keys surface there and not in this command.
		return 0;
	}
}
