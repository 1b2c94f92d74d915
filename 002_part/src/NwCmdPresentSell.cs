/*
 * Sells presents by id and applies the response: LdbMission's clear flag comes from key 01, any
 * returned items under key 05 are ordered, kept in get_items and applied through
 * LdbUser.DirectGetItems, and LdbPresent.ResponseSellPresents then takes the whole data object.
 * MakeHashSource signs the scalar parameters first and the present_id array entries after them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class NwCmdPresentSell : NwCmdBase
{
    public NwCmdPresentSell() { }

    /// <summary>
    /// Null before a response and whenever the response has no key 05; otherwise it holds the same
    /// array that was passed to DirectGetItems.
    /// </summary>
    public LdbUser.ITEM_DATA[] get_items = null;

    public void ExecCmd(int[] present_ids)
    {
        get_items = null;

        Init();
        SetArrayParam("present_id", present_ids, true);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();

        LdbMission mTable = LDBManager.Instance.GetTable<LdbMission>();
        mTable.SetMissionClearFlag((int)data["data"]["01"]);

        // The cast to IDictionary lets Contains test for the key without indexing into a missing
        // entry.
        if (((IDictionary)data["data"]).Contains("05"))
        {
            List<LdbUser.ITEM_DATA> list1 = new List<LdbUser.ITEM_DATA>();
            List<LdbUser.ITEM_DATA> list2 = new List<LdbUser.ITEM_DATA>();

            for (int i = 0; i < data["data"]["05"].Count; i++)
            {
                // Entries are keyed by two-digit index strings, so i = 3 reads "03"; from i = 100
                // on the key has three digits.
                string key = string.Format("{0:D2}", i);
                LdbUser.ITEM_DATA item = new LdbUser.ITEM_DATA();
                item.type = (LdbUser.BonusType)((int)data["data"]["05"][key]["00"]);
                item.param = (int)data["data"]["05"][key]["01"];
                item.num = (int)data["data"]["05"][key]["02"];
                // Parsing the text accepts the value whether the JSON reader stored it as int or
                // long.
                item.total_num = long.Parse(data["data"]["05"][key]["03"].ToString());

                // MONEY entries, and ITEM entries with param 10, go into list2; every other entry
                // goes into list1 in response order.
                if (item.type == LdbUser.BonusType.MONEY || 
                    (item.type == LdbUser.BonusType.ITEM && item.param == 10)
                    )
                {
                    list2.Add(item);
                }
                else
                {
                    list1.Add(item);
                }
            }
            // Orders by type value, highest first; List.Sort is not stable, so entries of equal
            // type can swap.
            list2.Sort((LdbUser.ITEM_DATA _a, LdbUser.ITEM_DATA _b) => {
                return (int)_b.type - (int)_a.type;
            });
            // The result is list2's entries first, then all of list1; for example, a MONEY entry
            // at index 2 comes before a list1 entry at index 0.
            list2.AddRange(list1);

            get_items = list2.ToArray();
            table.DirectGetItems(get_items);

        }
        else
        {
            get_items = null;
        }

        LdbPresent pTable = LDBManager.Instance.GetTable<LdbPresent>();
        pTable.ResponseSellPresents(data["data"]);
        return 0;
    }

    /// <summary>
    /// Builds the signing string from the fixed fields, then the scalar parameters, then the
    /// present_id array entries, and records the key names in hkeys in the same order.
    /// </summary>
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

        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("["))
                continue;
            ret += entry.Key + "=" + NetworkManager.Encode(entry.Value.ToString()) + "&";
            hkeys += "," + entry.Key;
        }

        hkeys += ",present_id";
        // Each key containing present_id is added with the key encoded and the value raw; hkeys
        // names them only once.
        foreach (DictionaryEntry entry in wwwParam)
        {
            string key = entry.Key.ToString();
            if (key.Contains("present_id"))
                ret += NetworkManager.Encode(key) + "=" + entry.Value.ToString() + "&";
        }

        if (ret.Length > 0)
            ret = ret.Substring(0, ret.Length - 1);

        return ret;
    }
}
