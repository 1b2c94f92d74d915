/*
 * Tracks a status flag per player id in memory, with no SQLite table of its own. Several sources
 * feed the same update_flag path: a JSON tree, league stocks, gacha results and the LdbMyPlayer
 * list, the last two always with flag 1. A later source overwrites an earlier flag for the same
 * id, and IsNew and Status read the result.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LdbAllPlayer : LDBTableBase
{

    private Dictionary<int, short> status_ht = new Dictionary<int, short>();

    public LdbAllPlayer() : base()
    {
    }

    public short Status(int id)
    {
        // Throws KeyNotFoundException for an id that no source has recorded; IsNew is the check
        // that does not throw.
        return status_ht [id];
    }

    void Start()
    {
    }
    
    public void SetupFromMyPage(JsonData j)
    {
        // Child keys are two-digit strings built from the loop index, so index 3 reads "03". The
        // same scan runs over j["02"]["00"], j["02"]["01"] and j["04"], taking the flag from "04"
        // and the id from "01" only where "00" is 1.
        int max0 = j ["02"] ["00"].Count;
        for (int i = 0; i < max0; i++) {
            string cntr = string.Format ("{0:D2}", i);
            int max1 = j ["02"] ["00"] [cntr] ["39"].Count;
            for (int k = 0; k < max1; k++) {
                string cntr1 = string.Format ("{0:D2}", k);
                int stp = (int)j ["02"] ["00"] [cntr] ["39"] [cntr1] ["00"];
                if (stp == 1) {
                    int data_flg = (int)j ["02"] ["00"] [cntr] ["39"] [cntr1] ["04"];
                    int data_id = (int)j ["02"] ["00"] [cntr] ["39"] [cntr1] ["01"];
                    update_flag (data_flg, data_id);
                }
            }
        }
        max0 = j ["02"] ["01"].Count;
        for (int i = 0; i < max0; i++) {
            string cntr = string.Format ("{0:D2}", i);
            int max1 = j ["02"] ["01"] [cntr] ["39"].Count;
            for (int k = 0; k < max1; k++) {
                string cntr1 = string.Format ("{0:D2}", k);
                int stp = (int)j ["02"] ["01"] [cntr] ["39"] [cntr1] ["00"];
                if (stp == 1) {
                    int data_flg = (int)j ["02"] ["01"] [cntr] ["39"] [cntr1] ["04"];
                    int data_id = (int)j ["02"] ["01"] [cntr] ["39"] [cntr1] ["01"];
                    update_flag (data_flg, data_id);
                }
            }
        }
        max0 = j ["04"].Count;
        for (int i = 0; i < max0; i++) {
            string cntr = string.Format ("{0:D2}", i);
            int max1 = j ["04"] [cntr] ["39"].Count;
            for (int k = 0; k < max1; k++) {
                string cntr1 = string.Format ("{0:D2}", k);
                int stp = (int)j ["04"] [cntr] ["39"] [cntr1] ["00"];
                if (stp == 1) {
                    int data_flg = (int)j ["04"] [cntr] ["39"] [cntr1] ["04"];
                    int data_id = (int)j ["04"] [cntr] ["39"] [cntr1] ["01"];
                    update_flag (data_flg, data_id);
                }
            }
        }
    }
    public void SetupFromLeagueInfo(LdbGame.Stock[] stocks)
    {
        foreach (LdbGame.Stock stock in stocks) { 
            // Only stocks of type 1 are applied, using get_flag as the flag and param as the
            // player id.
            if (stock.type == 1) {
                update_flag (stock.get_flag, stock.param);
            }
        }
    }

    public void AddPlayer(int pid){
        update_flag(1, pid);
    }

    public void AddFromGacha(LdbMyPlayer.MyPlayer[] addplayers)
    {
        foreach (LdbMyPlayer.MyPlayer player in addplayers) { 
            update_flag (1, player.player_id);
        }
    }
    
    public void AddFromMyPlayer()
    {
        // Needs LDBManager to have awoken; otherwise Instance is null.
        LdbMyPlayer mp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        foreach (LdbMyPlayer.MyPlayer player in mp.Players) { 
            update_flag (1, player.player_id);
        }
    }

    private void update_flag(int flag, int pid)
    {
        // Flags of zero or below and negative ids are ignored; the int flag is cast to short when
        // stored.
        if (flag > 0 && pid >= 0) {
            if (!status_ht.ContainsKey (pid)) {
                status_ht.Add (pid, (short)flag);
            } else {
                status_ht [pid] = (short)flag;
            }
        }
    }

    public bool IsNew(int player_id)
    {
        bool ret = true;
        // True for ids never recorded; a recorded id counts as new only if its stored short is not
        // positive.
        if (status_ht.ContainsKey (player_id) && status_ht [player_id] > 0) {
            ret = false;
        }

        return ret;
    }
}
