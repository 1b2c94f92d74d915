/*
 * Sends an encrypted password to fetch service-termination info and passes the reply's "data"
 * member to LdbLogin. It builds its own hash source, which covers uid, the client fields and every
 * request parameter.
 */
using System.Collections;
using LitJson;

public class NwCmdServiceterminationInfo : NwCmdBase
{
	public NwCmdServiceterminationInfo() {}

	public void ExecCmd(string password)
	{
		Init();
		NetworkManager _manager = NetworkManager.Instance;

		string _encryptToken = _manager.EncryptRJ256_token(password);
		SetStrParam("pwd", _encryptToken);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbLogin _table = LDBManager.Instance.GetTable<LdbLogin>();
		_table.ResponseServiceTerminationInfo(data["data"]);

		return 0;
	}

	public override string MakeHashSource (int uid,
	                                       string cver,
	                                       string atime,
	                                       string device,
	                                       string user_agent,
	                                       string sid)
	{
		string source = "uid="+NetworkManager.Encode(uid.ToString())+"&cver="+NetworkManager.Encode(cver)+"&atime="+NetworkManager.Encode(atime)+"&device="+NetworkManager.Encode(device)+"&User-Agent="+NetworkManager.Encode(user_agent)+"&";
		this.hkeys = "uid,cver,atime,device,User-Agent";
		// Each request parameter, such as pwd, is appended as key=encoded value& and its key is
		// added to hkeys, so source and hkeys keep the same order.
		foreach(DictionaryEntry de in this.wwwParam) 
		{
			source += de.Key+"="+NetworkManager.Encode(de.Value.ToString())+"&";
			this.hkeys += ","+de.Key;
		}
		
		// This drops the trailing '&'. With pwd set, the source ends
		// "...&User-Agent=<ua>&pwd=<token>" and hkeys is "uid,cver,atime,device,User-Agent,pwd".
		if(source.Length > 0) {
			source = source.Substring(0, source.Length - 1);
		}
		return source;
	}
}
