/*
 * Asks the server to check registration. ExecCmd sends the cid and serial from LdbAtom, and
 * MakeData passes the full response to LdbAtom.GetRegisterCheck. MakeHashSource writes the
 * parameters first with UTF-8 encoded values, then the fixed client fields without sid, and ends
 * on User-Agent, so no trailing "&" needs to be cut.
 */
using UnityEngine;
using System.Collections;
using LitJson;

// Atom認証チェック
public class NwCmdAtomRegisterCheck : NwCmdBase
{
//----------------------------------------------------
// Constructor
//----------------------------------------------------
	public NwCmdAtomRegisterCheck()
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

		// Both values are taken from LdbAtom, so they must be filled in there before ExecCmd is
		// called.
		SetStrParam("cid", ldb_atom.cid);
		SetStrParam("serial", ldb_atom.serial);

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

		// Atom認証キーの発行取得
		ldb_atom.GetRegisterCheck(data);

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
			// Values go through EncodeUtf8 here, while the fixed fields below use
			// NetworkManager.Encode.
			source = source + kvp.Key + "=" + EncodeUtf8(kvp.Value.ToString()) + "&";
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys = hkeys + kvp.Key.ToString() + ",";
		}
		source = source + "uid=" + NetworkManager.Encode(uid.ToString()) + "&"
			+ "cver=" + NetworkManager.Encode(cver) + "&"
				+ "atime=" + NetworkManager.Encode(atime) + "&"
				+ "device=" + NetworkManager.Encode(device) + "&"
				+ "User-Agent=" + NetworkManager.Encode(user_agent);
		// The parameter names come first, each already followed by a comma, and then the fixed
		// names, which keeps hkeys in step with source.
		hkeys = hkeys + "uid,cver,atime,device,User-Agent";
		return source;
	}
}
