/*
 * Handles invite, JIZEN and campaign codes read from the launch URL scheme through
 * CustomUrlSchemeAndroid and checks them against the server. CheckCustomScheme reads the launch
 * URL and fills atom_cid and atom_serial from its query, and GetSchemeType maps the cid to a
 * SchemeType. The matching Get or Check method writes its request values into the LdbAtom table,
 * then starts a coroutine that runs a network command, polls it each frame and reads the reply
 * back from the same table. Each request keeps its callback in a field, calls it once and clears
 * it, and every request rewrites the shared is_ok_atom_result flag.
 */
using UnityEngine;
using System.Collections;
using System;

public class AtomManager : MonoBehaviour
{
	//--------------------------------------------------
	// 変数定義
	static private AtomManager instance;

	/// <summary>
	/// Invite callbacks get an empty string or -1 on failure. JIZEN and campaign callbacks get
	/// campaign_code, which is only rewritten when the server answers OK.
	/// </summary>
	public delegate void OnGetFinish( string code );
	public delegate void OnCheckInviteFinish( int user_id );
	public delegate void OnCheckJizenFinish( string _rcd );
	public delegate void OnCheckCampaignFinish( string _rcd );

	/// <summary>
	/// Result of GetSchemeType: NO unless a scheme launch with a cid was recorded. Any cid other
	/// than the invite or JIZEN constant counts as CAMPAIGN.
	/// </summary>
	public enum SchemeType
	{
		NO				= 0,
		INVITE			= 1,
		JIZEN			= 2,
		CAMPAIGN		= 3,
	};

	public string nw_campaign_name = string.Empty;
	public int nw_campaign_result = 0;
	public int nw_campaign_num = 0;

	public string nw_invite_team_name = string.Empty;
	public int invite_user_id = -1;
	public int invite_reward_num = 0;

	/// <summary>
	/// Holds SCHEME_NAME only after CheckCustomScheme found this scheme with a non-empty query that
	/// left atom_cid set. Otherwise it is empty, and GetSchemeType returns NO.
	/// </summary>
	public string custom_scheme = string.Empty;
	public string scheme_param = string.Empty;
	/// <summary>
	/// Filled from the cid and serial query parameters. Depending on which check runs, atom_serial
	/// is sent as the invite code, the JIZEN serial or the campaign start code.
	/// </summary>
	public string atom_cid = string.Empty;
	public string atom_serial = string.Empty;

	/// <summary>
	/// Written only on an OK reply: by the JIZEN check from rcd, with the property cleared, or by
	/// the campaign check from the start code and its cid property.
	/// </summary>
	public string campaign_code = string.Empty;
	public string campaign_property = string.Empty;

	/// <summary>
	/// One-shot callbacks: each is set by its public method, called once when the coroutine ends,
	/// then reset to null. Starting a second request of the same kind before the first ends
	/// overwrites the stored callback.
	/// </summary>
	public OnGetFinish onGetFinish = null;
	public OnCheckInviteFinish onCheckInviteFinish = null;
	public OnCheckJizenFinish onCheckJizenFinish = null;
	public OnCheckCampaignFinish onCheckCampaignFinish = null;

	/// <summary>
	/// Cleared by every request when its command finishes, and set only when the server result is
	/// exactly the string OK. It therefore reflects the most recently finished request of any kind.
	/// </summary>
	bool is_ok_atom_result = false;

	private const string CID_JIZEN = "sktk_pre_a";
	private const string CID_INVITE = "sktk_invite";
	private const string CID_CAMPAIN = "sktk_campaign";
	/// <summary>
	/// Used both as the HMAC key and as the tail of the signed input.
	/// </summary>
	private static readonly string SECRET_KEY = NwConfig.atom_secret_key;

	public static string SCHEME_NAME = "com.dorbetor.sakatsukushoot.atom"; //スキーム名

	//--------------------------------------------------
	// プロパティ(C#3.0形式記法)
	public static AtomManager Instance { get { return instance; } }

	public bool IsOkAtomResult { get { return is_ok_atom_result; } }

	//--------------------------------------------------
	void Awake( )
	{
		// Instance points at whichever component ran Awake last.
		instance = this;

		this.custom_scheme = string.Empty;
		this.atom_cid = string.Empty;
	}

	public void GetInviteCode( OnGetFinish _delegate )
	{
		onGetFinish = _delegate;

		//招待ユーザIDの取得
		LdbLogin ldb = LDBManager.Instance.GetTable<LdbLogin>( );
		// The signed input is the user id, the invite cid and the secret key concatenated, so user
		// 123 gives "123" followed by the cid and the key before hashing.
		string input = ldb.User_id + CID_INVITE + SECRET_KEY;

		string key = calc_key( input, SECRET_KEY );

		//設定
		LdbAtom ldb_atom = LDBManager.Instance.GetTable<LdbAtom>( );
		// The command started below takes no arguments, so cid and key go through this shared
		// table and must be set before StartCoroutine.
		ldb_atom.cid = CID_INVITE;
		ldb_atom.key = key;

		StartCoroutine( _get_invite_code( ) );
	}
	
	/// <summary>
	/// 「input」をsecretkeyで署名したものを返す
	/// </summary>
	string calc_key(string input_data, string _secret_key)
	{
		// HMAC-SHA1 yields 20 bytes. BitConverter writes them as upper-case hex pairs joined by
		// dashes, so lowering the case and stripping the dashes leaves a 40-character lowercase
		// hex string.
		byte[] key = System.Text.Encoding.UTF8.GetBytes(_secret_key);

		System.Security.Cryptography.HMACSHA1 Sha1Hash = new System.Security.Cryptography.HMACSHA1(key);

		byte[] data = System.Text.Encoding.UTF8.GetBytes(input_data);
		byte[] hash = Sha1Hash.ComputeHash(data);

		string output = System.BitConverter.ToString(hash).ToLower().Replace("-", "");
		return output;
	}
	
	private IEnumerator _get_invite_code()
	{
		NwCmdAtomInviteCreate cmdInviteCreate = NetworkManager.Instance.GetCmd<NwCmdAtomInviteCreate>();
		cmdInviteCreate.ExecCmd();
		// Polls once per frame with no timeout. The callback fires only after the command reports
		// it has finished.
		while( !cmdInviteCreate.IsFinished( ) )
		{
			yield return null;
		}

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		string invite_code = string.Empty;
		this.is_ok_atom_result = false;

		// Any result other than the exact string OK leaves invite_code empty and the flag false.
		if( ldb._dbInviteCreate.result == "OK" )
		{
			invite_code = ldb._dbInviteCreate.invite_code;
			this.is_ok_atom_result = true;
		}

		if( onGetFinish != null )
		{
			onGetFinish( invite_code );
			onGetFinish = null;
		}

		yield return null;
	}

	public void CheckInviteCode( OnCheckInviteFinish _delegate )
	{
		this.onCheckInviteFinish = _delegate;

		// The invite code is whatever serial the launch URL carried, so CheckCustomScheme must run
		// first. Here the signed input is only that serial followed by the secret key, with no
		// cid.
		string invite_code = this.atom_serial;
		string input = invite_code + SECRET_KEY;

		string key = calc_key( input, SECRET_KEY );
		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		ldb.serial = invite_code;
		ldb.key = key;

		StartCoroutine( _check_invite_code( ) );
	}

	private IEnumerator _check_invite_code()
	{
		NwCmdAtomInviteCheck cmd = NetworkManager.Instance.GetCmd<NwCmdAtomInviteCheck>( );
		cmd.ExecCmd( );
		while( !cmd.IsFinished( ) )
		{
			yield return null;
		}

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		// -1 is the failure value handed to the callback.
		this.invite_user_id = -1;
		this.is_ok_atom_result = false;

		if( ldb._dbInviteCheck.result == "OK" )
		{
			// int.Parse throws FormatException if the server returns a user_id that is not
			// numeric.
			this.invite_user_id = int.Parse( ldb._dbInviteCheck.user_id );
			this.is_ok_atom_result = true;
		}

		if( onCheckInviteFinish != null )
		{
			onCheckInviteFinish( this.invite_user_id );
			onCheckInviteFinish = null;
		}

		yield return null;
	}

	public void CheckJizenCode( OnCheckJizenFinish _delegate )
	{
		this.onCheckJizenFinish = _delegate;

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		// Unlike the invite paths, no key is computed here. cid and serial are copied straight
		// from the scheme query.
		ldb.cid = atom_cid;
		ldb.serial = atom_serial;

		StartCoroutine( _check_jizen_code( ) );
	}

	private IEnumerator _check_jizen_code()
	{
		NwCmdAtomRegisterCheck cmd = NetworkManager.Instance.GetCmd<NwCmdAtomRegisterCheck>( );
		cmd.ExecCmd( );
		while( !cmd.IsFinished( ) )
		{
			yield return null;
		}

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		this.is_ok_atom_result = false;

		if( ldb._dbRegisterCheck.result == "OK" )
		{
			// Only success updates campaign_code. On failure the callback receives the earlier
			// value, so callers must read IsOkAtomResult to tell whether the check succeeded.
			this.campaign_code = ldb._dbRegisterCheck.rcd.ToString( );
			this.campaign_property = string.Empty;
			this.is_ok_atom_result = true;
		}

		if( onCheckJizenFinish != null )
		{
			onCheckJizenFinish( this.campaign_code );
			onCheckJizenFinish = null;
		}

		yield return null;
	}

	public void CheckCampaignCode( OnCheckCampaignFinish _delegate )
	{
		this.onCheckCampaignFinish = _delegate;

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		ldb.cid = atom_cid;
		// For this command the scheme serial goes into start_code rather than serial.
		ldb.start_code = atom_serial;

		StartCoroutine( _check_campaign_code( ) );
	}

	private IEnumerator _check_campaign_code()
	{
		NwCmdAtomStartCodeCheck cmd = NetworkManager.Instance.GetCmd<NwCmdAtomStartCodeCheck>( );
		cmd.ExecCmd( );
		while( !cmd.IsFinished( ) )
		{
			yield return null;
		}

		LdbAtom ldb = LDBManager.Instance.GetTable<LdbAtom>( );
		this.is_ok_atom_result = false;

		if( ldb._dbStartCodeCheck.result == "OK" )
		{
			this.campaign_code = ldb._dbStartCodeCheck.start_code.ToString( );
			this.campaign_property = ldb._dbStartCodeCheck.cid_property.ToString( );
			this.is_ok_atom_result = true;
		}

		if( onCheckCampaignFinish != null )
		{
			onCheckCampaignFinish( this.campaign_code );
			onCheckCampaignFinish = null;
		}

		yield return null;
	}

	void SetupAtomCustomSchemeQuery( string query )
	{
		// "&"[0] is the char '&'. A query like cid=abc&serial=123 gives atom_cid abc and
		// atom_serial 123. Unknown keys are ignored, a repeated key keeps its last value, and
		// values are used without URL decoding.
		string[] data = query.Split( "&" [0] );

		foreach( string param in data )
		{
			string[] col = param.Split( "=" [0] );

			if( col[0] == "cid" )
			{
				this.atom_cid = col[1];
			}
			if( col[0] == "serial" )
			{
				this.atom_serial = col[1];
			}
		}
	}

	//--------------------------------------------------
	public void CheckCustomScheme( bool delete_flag = true )
	{
		this.custom_scheme = string.Empty;

		// This first call passes false as the flag and only tests whether the launch URL used this
		// scheme. The calls that pass delete_flag run only after that match.
		string returnStr = CustomUrlSchemeAndroid.GetLaunchedUrlScheme( AtomManager.SCHEME_NAME, false );
		if( returnStr == AtomManager.SCHEME_NAME )
		{
			//スキーマ名の取得

			CustomUrlSchemeAndroid.GetLaunchedUrlScheme( AtomManager.SCHEME_NAME, delete_flag );
			this.scheme_param = CustomUrlSchemeAndroid.GetLaunchedUrlQuery( AtomManager.SCHEME_NAME, delete_flag );

			if( !string.IsNullOrEmpty( scheme_param ) )
			{
				this.custom_scheme = AtomManager.SCHEME_NAME;
				SetupAtomCustomSchemeQuery( scheme_param );
				// If atom_cid is still empty after parsing, the scheme is discarded, and
				// GetSchemeType returns NO.
				if( this.atom_cid == string.Empty )
				{
					this.custom_scheme = string.Empty;
				}
			}
		}
	}

	public SchemeType GetSchemeType()
	{
		SchemeType type = SchemeType.NO;
		// A recorded scheme is required; a cid on its own is not enough.
		if( this.custom_scheme == AtomManager.SCHEME_NAME )
		{
			if( this.atom_cid == CID_INVITE )
			{
				type = SchemeType.INVITE;
			}
			else if( this.atom_cid == CID_JIZEN )
			{
				type = SchemeType.JIZEN;
			}
			else
			{
				type = SchemeType.CAMPAIGN;
			}
		}
		return type;
	}
}
