/*
 * Runs the step before login: the request is signed with the terminal id instead of a uid, and the
 * response may carry an existing account. When key 02 is not "-1", a token is decrypted from it
 * and then used to decrypt the user id and item id, the database is created, a login row is
 * inserted, and user_id and token are set on NetworkManager. Key 03 then sets SequenceManager's
 * is_apple_review.
 */
using LitJson;

public class NwCmdPreEntry : NwCmdBase
{
    /// <summary>
    /// True only after a response that carried an account; reset at each ExecCmd.
    /// </summary>
    public bool is_exist_user = false;
    public NwCmdPreEntry() { }
    public void ExecCmd()
    {
        is_exist_user = false;

        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        NetworkManager nwInstance = NetworkManager.Instance;

        string infoEncodeStr = data["data"]["02"].ToString();
        // "-1" means no account, so the whole block is skipped and is_exist_user stays false.
        if (infoEncodeStr != "-1")
        {
            string token = nwInstance.DecryptRJ256_fixed(infoEncodeStr);

            string id = nwInstance.DecryptRJ256_iv(token, data["data"]["00"].ToString());
            string itemId = nwInstance.DecryptRJ256_iv(token, data["data"]["01"].ToString());

            LDBManager.Instance.createDatabase();

            // int.Parse throws if the decrypted id is not a whole number; the database has already
            // been created by then, but no row is inserted.
            int user_id = int.Parse(id);
            LdbLogin loginTable = LDBManager.Instance.GetTable<LdbLogin>();
            loginTable.Insert(user_id, itemId, token);

            nwInstance.user_id = user_id;
            nwInstance.token = token;
            is_exist_user = true;
        }

        // Any value other than 0 or 1 leaves is_apple_review as it was.
        int isStore = (int)data["data"]["03"];
        if (isStore == 0)
        {
            SequenceManager.Instance.is_apple_review = false;
        }
        else if (isStore == 1)
        {
            SequenceManager.Instance.is_apple_review = true;
        }

        return 0;
    }

    /// <summary>
    /// No uid or sid exists yet, so tkey stands first, the string ends with a fixed dmy=0, and no
    /// wwwParam entry is included.
    /// </summary>
    public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
    {
        string tkey = NetworkManager.Instance.terminal_id;

        string ret =
            "tkey=" + NetworkManager.Encode(tkey) +
            "&atime=" + NetworkManager.Encode(atime) +
            "&device=" + NetworkManager.Encode(device) +
            "&User-Agent=" + NetworkManager.Encode(user_agent) +
            "&dmy=0";

        hkeys = "tkey,atime,device,User-Agent,dmy";

        return ret;
    }
}
