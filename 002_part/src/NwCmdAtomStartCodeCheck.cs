/*
 * Sends a start code to the server for checking. ExecCmd reads cid and start_code from LdbAtom,
 * and MakeData hands the whole response to LdbAtom.GetStartCodeCheck. MakeHashSource lists the
 * parameters first with UTF-8 encoded values, then uid, cver, atime, device and User-Agent,
 * leaving out sid and any trailing separator.
 */
using UnityEngine;
using System.Collections;
using LitJson;

// Atomスタートコードチェック
public class NwCmdAtomStartCodeCheck : NwCmdBase
{
//----------------------------------------------------
// Constructor
//----------------------------------------------------
	public NwCmdAtomStartCodeCheck()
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

		// get atom's instance
		LdbAtom ldb_atom = LDBManager.Instance.GetTable<LdbAtom>();

		SetStrParam("cid", ldb_atom.cid);
		// start_code has to be stored in LdbAtom before this command runs, because it is read here
		// and not passed in.
		SetStrParam("start_code", ldb_atom.start_code);

		// execute
		Exec();
	}

//----------------------------------------------------
// implimentation of virtual function 
//----------------------------------------------------

	// extract specifical data
	protected override int MakeData(JsonData data)
	{	
		// get atom's instance
		LdbAtom ldb_atom = LDBManager.Instance.GetTable<LdbAtom>();

		// スタートコードチェックの取得
		ldb_atom.GetStartCodeCheck(data);

		return 0;
	}

	////件数などを取らずかつ、全体をutf8 URIEncode
	public override string MakeHashSource(int uid, string cver, string atime
	                                          , string device, string user_agent, string sid)
	{
		string source = string.Empty;

		hkeys = string.Empty;
		foreach (DictionaryEntry kvp in this.wwwParam)
		{
			// Every parameter pair ends in "&", so the fixed fields can be concatenated right
			// after the loop.
			source = source + kvp.Key + "=" + EncodeUtf8(kvp.Value.ToString()) + "&";
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys = hkeys + kvp.Key.ToString() + ",";
		}
		source = source + "uid=" + NetworkManager.Encode(uid.ToString()) + "&"
			+ "cver=" + NetworkManager.Encode(cver) + "&"
				+ "atime=" + NetworkManager.Encode(atime) + "&"
				+ "device=" + NetworkManager.Encode(device) + "&"
				+ "User-Agent=" + NetworkManager.Encode(user_agent);
		// The resulting hkeys lists the parameter names in loop order, then uid, cver, atime,
		// device and User-Agent, matching the order of source.
		hkeys = hkeys + "uid,cver,atime,device,User-Agent";
		return source;
	}
}
