/*
 * Checks an invite code with the server. ExecCmd sends the key and serial held in LdbAtom, and
 * MakeData passes the whole response, not only its data entry, to LdbAtom.GetInviteCheck.
 * MakeHashSource lists the parameters first with UTF-8 encoded values, then adds the fixed client
 * fields encoded with NetworkManager.Encode.
 */
using UnityEngine;
using System.Collections;
using LitJson;

// Atom招待コードチェック
public class NwCmdAtomInviteCheck : NwCmdBase
{
//----------------------------------------------------
// Constructor
//----------------------------------------------------
	public NwCmdAtomInviteCheck()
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
		
		// Both values are read from LdbAtom when the call is made, so they must be set there
		// beforehand.
		SetStrParam("key", ldb_atom.key);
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

		// 招待コードチェックの取得
		ldb_atom.GetInviteCheck(data);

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
			// Each pair ends with "&", so the fixed fields can be appended directly after the
			// loop.
			source = source + kvp.Key + "=" + EncodeUtf8(kvp.Value.ToString()) + "&";
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys = hkeys + kvp.Key.ToString() + ",";
		}
		source = source + "uid=" + NetworkManager.Encode(uid.ToString()) + "&"
			+ "cver=" + NetworkManager.Encode(cver) + "&"
				+ "atime=" + NetworkManager.Encode(atime) + "&"
				+ "device=" + NetworkManager.Encode(device) + "&"
				+ "User-Agent=" + NetworkManager.Encode(user_agent);
		// If wwwParam held only key and serial, hkeys would be
		// "key,serial,uid,cver,atime,device,User-Agent", and sid is in neither hkeys nor source.
		hkeys = hkeys + "uid,cver,atime,device,User-Agent";
		return source;
	}
}
