/*
 * Asks the server whether service has ended and stores the answer in
 * NetworkManager.is_service_termination.
 */
using LitJson;

public class NwCmdServiceterminationCheck : NwCmdBase
{
	public NwCmdServiceterminationCheck() {}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		NetworkManager _manager = NetworkManager.Instance;
		// The flag is true only when the reply's "00" entry equals 1; any other integer clears it.
		_manager.is_service_termination = ( 1 == (int)data["data"]["00"] );
		return 0;
	}

	public override string MakeHashSource (int uid,
	                                       string cver,
	                                       string atime,
	                                       string device,
	                                       string user_agent,
	                                       string sid) {

		// Only cver, atime, device, User-Agent and a fixed dmy=0 go into the source, and hkeys
		// lists the same keys in the same order.
		string source = "cver="+NetworkManager.Encode(cver)+"&atime="+NetworkManager.Encode(atime)+"&device="+NetworkManager.Encode(device)+"&User-Agent="+NetworkManager.Encode(user_agent)+"&dmy="+0;
		this.hkeys = "cver,atime,device,User-Agent,dmy";
		return source;
	}

}
