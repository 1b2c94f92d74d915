/*
 * Receives the given presents and applies the response to three tables:
 * LdbPresent.ResponseGetPresent with the keys 00, 07, 08 and 10, LdbMission's clear flag from key
 * 01, then LdbUser.UpdatePresentReceive with the whole data object. MakeHashSource signs the fixed
 * fields, then the scalar parameters, then the present_id array entries, with their names kept in
 * hkeys.
 */
using System;
using System.Collections;
using LitJson;

public class NwCmdPresentUpdate : NwCmdBase
{
    public NwCmdPresentUpdate() { }

    public void ExecCmd(int[] present_ids)
    {
        Init();
        SetArrayParam("present_id",  present_ids, true);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
        table.ResponseGetPresent(data["data"], "00", "07", "08", "10");

        LdbMission mTable = LDBManager.Instance.GetTable<LdbMission>();
        mTable.SetMissionClearFlag((int)data["data"]["01"]);

        LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
        userTable.UpdatePresentReceive(data["data"]);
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

        // Keys containing a bracket are skipped here so that array entries come only after all
        // scalar parameters.
        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("["))
                continue;
            ret += entry.Key + "=" + NetworkManager.Encode(entry.Value.ToString()) + "&";
            hkeys += "," + entry.Key;
        }

        hkeys += ",present_id";
        // Array entries are added with the key encoded and the value raw; hkeys names them only
        // once as present_id.
        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("present_id"))
                ret += NetworkManager.Encode(key) + "=" + entry.Value.ToString() + "&";
        }

        // Drops the trailing "&"; the fixed prefix means ret is never empty here.
        if (ret.Length > 0)
            ret = ret.Substring(0, ret.Length - 1);

        return ret;
    }
}
