/*
 * Sends a batch of mission ids with a unique_id taken from the Unix time, and passes the
 * response's data object to LdbMission.ResponseAllReceive. The unique_id is set on the first
 * ExecCmd, or by an explicit SetFirstSendTime, and the instance keeps it, so a resend through the
 * same object carries the same value. MakeHashSource replaces the base signing string so that the
 * array entries follow all scalar parameters.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class NwCmdMissionReceiveAll : NwCmdBase
{
    /// <summary>
    /// Stays empty until the first send, then is reused by every later ExecCmd, because nothing in
    /// this class clears it.
    /// </summary>
    private string first_send_time = string.Empty;
    public NwCmdMissionReceiveAll() { }

    public void SetFirstSendTime()
    {
        first_send_time = NetworkManager.GetUnixTime().ToString();
    }

    public void ExecCmd(int[] mission_ids)
    {
        Init();
        if (string.IsNullOrEmpty(first_send_time))
            SetFirstSendTime();
        SetArrayParam("mission_ids", mission_ids, true);
        SetStrParam("unique_id", first_send_time);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbMission table = LDBManager.Instance.GetTable<LdbMission>();
        table.ResponseAllReceive(data["data"]);
        return 0;
    }

    public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
    {
        string ret =
            "uid=" + NetworkManager.Encode(uid.ToString()) +
            "&cver=" + NetworkManager.Encode(cver) +
            "&atime=" + NetworkManager.Encode(atime) +
            "&device=" + NetworkManager.Encode(device) +
            "&User-Agent=" + NetworkManager.Encode(user_agent) +
            "&sid=" + NetworkManager.Encode(sid) + "&";
         
        hkeys = "uid,cver,atime,device,User-Agent,sid";

        // First pass covers scalar parameters only; keys containing a bracket are left for the
        // second pass.
        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("["))
                continue;
            ret += entry.Key + "=" + NetworkManager.Encode(entry.Value.ToString()) + "&";
            hkeys += "," + entry.Key;
        }

        hkeys += ",mission_ids";
        // Second pass appends each key containing mission_ids, with the key encoded and the value
        // raw; hkeys names them only once as mission_ids, however many entries there are.
        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("mission_ids"))
                ret += NetworkManager.Encode(key) + "=" + entry.Value.ToString() + "&";
        }

        if (ret.Length > 0)
            ret = ret.Substring(0, ret.Length - 1);

        return ret;
    }
}
