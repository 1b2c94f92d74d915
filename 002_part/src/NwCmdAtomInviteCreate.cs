/*
 * Requests an invite key from the server. ExecCmd sends the cid and key held in LdbAtom, and
 * MakeData passes the entire response object to LdbAtom.GetInviteCreate. MakeHashSource puts the
 * parameters first with UTF-8 encoded values, then adds uid, cver, atime, device and User-Agent
 * through NetworkManager.Encode, with no trailing separator.
 */
using UnityEngine;
using System.Collections;
using LitJson;

// Atom招待通知
public class NwCmdAtomInviteCreate : NwCmdBase
{
//----------------------------------------------------
// Constructor
//----------------------------------------------------
	public NwCmdAtomInviteCreate()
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

		// cid and key are read from LdbAtom at call time, so they must already be stored there.
		SetStrParam("cid", ldb_atom.cid);
		SetStrParam("key", ldb_atom.key);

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

		// Atom招待キー発行取得
		ldb_atom.GetInviteCreate(data);

		return 0;
	}

	////件数などを取らずかつ、全体をutf8 URIEncode
	public override string MakeHashSource(int uid, string cver, string atime
	                                          , string device, string user_agent, string sid)
	{
		string source = string.Empty;

		hkeys = string.Empty;
		// Each parameter name is added to hkeys followed by a comma; the fixed names appended
		// after the loop depend on that comma.
		foreach (DictionaryEntry kvp in this.wwwParam)
		{
			source = source + kvp.Key + "=" + EncodeUtf8(kvp.Value.ToString()) + "&";
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys = hkeys + kvp.Key.ToString() + ",";
		}
		source = source + "uid=" + NetworkManager.Encode(uid.ToString()) + "&"
			+ "cver=" + NetworkManager.Encode(cver) + "&"
				+ "atime=" + NetworkManager.Encode(atime) + "&"
				+ "device=" + NetworkManager.Encode(device) + "&"
				+ "User-Agent=" + NetworkManager.Encode(user_agent);
		// hkeys follows the same order as source: the parameter names first, then the five fixed
		// names, and sid is left out of both.
		hkeys = hkeys + "uid,cver,atime,device,User-Agent";
		return source;
	}
}
