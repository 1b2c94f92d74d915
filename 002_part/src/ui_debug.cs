/*
 * Debug screen: on Start it shows the stored user id and client version, and each frame it writes
 * gyroscope readings to a label. Touch handlers start coroutines that send a network command, poll
 * IsFinished once per frame and then report in label_message. The register, unregister and send
 * buttons call the push notification binding with ids from the login table or the input field.
 */
using UnityEngine;
using System.Collections;

public class ui_debug : SeqBase
{
	public UILabel	label_user_id;
	public UILabel	label_message;
	
	public UILabel	label_gyro;
	
	public UILabel	label_ver;
	
	public UIInput	input_player_id;
	

	
	// Use this for initialization
	void Start()
	{
		LdbLogin table = LDBManager.Instance.GetTable<LdbLogin>(); 
		label_user_id.text = "user_id = " + table.User_id;
		
		label_ver.text = NwConfig.client_ver_string;
	}
	
	// Update is called once per frame
	void Update()
	{
		ControlGyro();
	}
	
	void TouchClearData()
	{
		Debug.Log("*** Clear Local Data");
		StartCoroutine(_nwcmd_clear());
	}
	
	/// <summary>
	/// The local database is deleted before the login table is fetched, so tmp holds the newly
	/// created login data, and one frame passes before the reset command is sent.
	/// </summary>
	IEnumerator _nwcmd_clear()
	{
		LDBManager.Instance.deleteDatabase();
		LdbLogin tmp = LDBManager.Instance.GetTable<LdbLogin>();		// new login data
		
		yield return null;
		
		// 新しいデータでリセットを実行する
		NetworkManager nm = NetworkManager.Instance;
		NwCmdDebugResetTerminal reset = nm.GetCmd<NwCmdDebugResetTerminal>();
		reset.ExecCmd();
		while (reset.IsFinished() == false)
		{
			yield return null;
		}
		
		Debug.Log("Reset done...");
		
		// On error the database is left as created above; on success it is deleted again and the
		// user is told to restart, and the uid from tmp is shown either way.
		if (reset.IsError())
		{
			Debug.Log("Reset ERROR!");
			label_message.text = "Error! uid=" + tmp.User_id;
		}
		else
		{
			LDBManager.Instance.deleteDatabase();
			label_message.text = "Clear Success uid=" + tmp.User_id + "\nRestart application!";
		}
	}
	
	void TouchGetGB()
	{
		Debug.Log("*** Get Golden Ball");
		StartCoroutine(_nwcmd_get_gb());
	}
	
	IEnumerator _nwcmd_get_gb()
	{
		LdbLogin tmp = LDBManager.Instance.GetTable<LdbLogin>();		
		
		NwCmdTutorialUpdate nc = NetworkManager.Instance.GetCmd<NwCmdTutorialUpdate>();	
		LdbTutorial tut = LDBManager.Instance.GetTable<LdbTutorial>();
		// The tutorial table's selected player is set to 99 before the command is sent; once it
		// finishes, 100 golden balls are added to the local user table and the header is
		// refreshed.
		tut.nw_selected_player=99;
		nc.ExecCmd();
		while (nc.IsFinished() == false)
		{
			yield return null;
		}
		label_message.text = "Get 100 Goldenballs!";
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.AddGoldenBall(100);
		Header.Instance.Refresh();
	}
	
	// Gyro //////////////////////////////////
	
	// Update
	void ControlGyro()
	{
		Gyroscope gyro = Input.gyro;
		
		string str = "GyroRot:" + gyro.rotationRate + " , GyroGrav:" + gyro.gravity;
		label_gyro.text = str;
	}
	
	// Other
	
	void TouchGetPlayer()
	{
		Debug.Log("*** Get Player");
		Debug.Log("input:" + input_player_id.label.text);
		
		StartCoroutine(_nwcmd_get_player());
	}
	
	IEnumerator _nwcmd_get_player()
	{
		// int.Parse throws on empty or non-numeric input, which ends the coroutine before any
		// command is sent.
		int player_id = int.Parse(input_player_id.label.text);
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRewardRequire nc = nm.GetCmd<NwCmdRewardRequire>();
		
		// The reward id is random from 1 to 899999, as Random.Range excludes its int maximum.
		int rnd = Random.Range(1, 900000);
		Debug.Log("rnd=" + rnd);
		int reward_id = rnd;
		LdbPresent.Present present = default(LdbPresent.Present);
		present.present_id = 1;
		present.icon_id = 1;
		present.name = "Debug Player";
		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(player_id);
		// The explanation joins the id and the master name, e.g. id 12 gives "12 " followed by
		// name_l.
		present.explanation = string.Empty + player_id + " " +pma.name_l;
		present.type = LdbPresent.PresentType.Player;
		present.param = player_id;
		present.num = 1;
		nc.ExecCmd(reward_id, present);
		
		while (nc.IsFinished() == false)
		{
			yield return null;
		}
		
		// The present list is requested only after the reward command finishes, and the result
		// label is set after both.
		NwCmdPresentList ncp = nm.GetCmd<NwCmdPresentList>();
		ncp.ExecCmd();
		while (ncp.IsFinished() == false)
		{
			yield return null;
		}
		
		label_message.text = "Get " + pma.name_l;
	}
	
	void TouchRegistButton(){
		Debug.Log("Touch Regist Button.");
		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		string playerId = login.User_id.ToString(); 
		PnotePluginBinding.Regist(playerId);
	}
	
	void TouchUnregistButton(){
		Debug.Log("Touch Unregist Button.");
		PnotePluginBinding.Unregist();
	}
	
	void TouchSendMessageButton(){
		Debug.Log("Touch SendMessage Button.");
		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		string fromPlayerId = login.User_id.ToString(); 
		string toPlayerId = input_player_id.text;
		string message = "Push Notification Test. From:" + fromPlayerId + " To:" + toPlayerId;
		PnotePluginBinding.SendMessage(message, fromPlayerId, toPlayerId);
	}
}
