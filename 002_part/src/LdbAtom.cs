/*
 * Turns server JSON replies about invite codes, registration eligibility and start codes into four
 * struct fields that callers read afterwards. Each Get* method looks inside the reply's "data"
 * object and copies the values found under two-digit string keys ("00", "01", ...) into the
 * matching struct. In all four methods, "00" goes to result. The public string fields above the
 * structs are not written anywhere in this class.
 */
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

/// <summary>
/// Atom用のローカルデータベース
/// </summary>
public class LdbAtom : LDBTableBase
{
	//認証方式から得られたcid
	public string cid;

	//oauth_consumer_key. Atom側で使用。本来は生きたソースコードにあってはならない。
	public string key;

	//未使用
	public string serial;

	//getStartCodeの戻り。
	public string start_code;

	/// <summary>
	/// InviteCode発行用
	/// </summary>
	public struct RespAtomInviteCreate
	{
		/// <summary>3桁の通信結果。0なら成功。</summary>
		public string result;

		/// <summary>発行に失敗した際の理由</summary>
		public string reason;

		/// <summary>16桁の16進数の発行されたInviteCode</summary>
		public string invite_code;
	}

	/// <summary>
	/// InviteCode閲覧用
	/// </summary>
	public struct RespAtomInviteCheck
	{
		/// <summary>3桁の通信結果。0なら成功。</summary>
		public string result;

		/// <summary>閲覧に失敗した際の理由</summary>
		public string reason;

		/// <summary>16桁の16進数の発行されたInviteCode</summary>
		public string invite_code;

		/// <summary>InviteCodeを発行したユーザのuser_id</summary>
		public string user_id;
	}

	/// <summary>
	/// ユーザ登録可能か閲覧用
	/// </summary>
	public struct RespAtomRegisterCheck
	{
		/// <summary>3桁の通信結果。0なら成功。</summary>
		public string result;

		/// <summary>出来ないとき理由</summary>
		public string reason;

		/// <summary>rcd情報</summary>
		public string rcd;
	}

    /// <summary>
    /// StartCode閲覧用
    /// </summary>
    public struct RespAtomStartCodeCheck
    {
        /// <summary>3桁の通信結果。0なら成功。</summary>
        public string result;

        /// <summary>cid</summary>
        public string cid;

        /// <summary>start code</summary>
        public string start_code;

        /// <summary>cid property</summary>
        public string cid_property;
    }

	/// <summary>
	/// These are struct values, so each Get* method changes their members in place. Each one holds
	/// the last parsed reply of its kind until the matching method is called again.
	/// </summary>
	public RespAtomInviteCreate _dbInviteCreate;
	public RespAtomInviteCheck _dbInviteCheck;
	public RespAtomRegisterCheck _dbRegisterCheck;
    public RespAtomStartCodeCheck _dbStartCodeCheck;

	/// <summary>
	/// InviteCode発行の戻りのパース
	/// </summary>
	public void GetInviteCreate(JsonData data)
	{
		// result is cleared first, so if reading the reply throws, result is left empty instead of
		// keeping the previous reply's code.
		_dbInviteCreate.result = string.Empty;
		_dbInviteCreate.result = data["data"]["00"].ToString();
		_dbInviteCreate.invite_code = data["data"]["01"].ToString();
		_dbInviteCreate.reason = data["data"]["02"].ToString();
	}


	/// <summary>
	/// InviteCode閲覧の戻りのパース
	/// </summary>
	public void GetInviteCheck(JsonData data)
	{
		// The key order differs from the create reply: "01" holds user_id, "02" holds invite_code
		// and "03" holds reason.
		_dbInviteCheck.result = string.Empty;
		_dbInviteCheck.result = data["data"]["00"].ToString();
		_dbInviteCheck.user_id = data["data"]["01"].ToString();
		_dbInviteCheck.invite_code = data["data"]["02"].ToString();
		_dbInviteCheck.reason = data["data"]["03"].ToString();
	}


	/// <summary>
	/// ユーザ登録可能か閲覧の戻りのパース
	/// </summary>
	public void GetRegisterCheck(JsonData data)
	{
		_dbRegisterCheck.result = string.Empty;
		_dbRegisterCheck.result = data["data"]["00"].ToString();
		_dbRegisterCheck.rcd = data["data"]["01"].ToString();
		_dbRegisterCheck.reason = data["data"]["02"].ToString();
	}

    /// <summary>
    /// StartCode閲覧の戻りのパース
    /// </summary>
    public void GetStartCodeCheck(JsonData data)
    {
        // result and cid_property are cleared before reading. cid_property comes from key "04",
        // and key "03" of the reply is never read.
        _dbStartCodeCheck.result = string.Empty;
        _dbStartCodeCheck.cid_property = string.Empty;
        _dbStartCodeCheck.result = data["data"]["00"].ToString();
        _dbStartCodeCheck.cid = data["data"]["01"].ToString();
        _dbStartCodeCheck.start_code = data["data"]["02"].ToString();
        _dbStartCodeCheck.cid_property = data["data"]["04"].ToString();
    }
}
