/*
 * Keeps the mission list received from the server and tracks whether any mission is complete and
 * in period, through has_clear_mission. It runs fetch, single-receive and receive-all requests as
 * coroutines. Receive records receiving_mission_id so that ResponseMissionReceive can drop that
 * mission on success. The period check IsTimeOK looks each mission up by id and reads the current
 * time on every call. Because of this, filtering and the clear flag depend on when they are
 * evaluated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbMission : LDBTableBase
{
    public LdbMission() 
    {
    }

    /// <summary>
    /// Compared against the int Mission.type in GetMissionsByType.
    /// </summary>
    public enum Type
    {
        DailyMission = 0,
        EventMission,
        NormalMission,
    }

    public struct Mission
    {
        public int mission_id;
        public int type;
        public string name;
        public string description;
        public int progress;
        public int progress_max;
        public LdbUser.BonusData[] rewards;
        public string start_time;
        public string end_time;
        public bool show_remainning_time;
        public bool is_beginner_mission;
    }

    public Mission[] missions;
    /// <summary>
    /// Set from each single-receive response; 0 is the only value that removes a mission.
    /// </summary>
    public int error_code;

    // error_code の値 (0 は成功, それ以外はサーバーのエラー)
    public enum ERROR_CODE {
        NO_ERROR = 0,
        RE_SEND = -1,       // 受取期限を過ぎていたので送らなかった (端末で設定)
    }
    public int open_tab = -1;

    /// <summary>
    /// True while the update and single-receive coroutines run; AllReceive does not set it.
    /// </summary>
    private bool is_networking = false;
    public bool IsNetworking {
        get {
            return is_networking;
        }
    }

    /// <summary>
    /// True when some mission has progress at or above its maximum and is in period; the response
    /// handlers recompute it, and SetMissionClearFlag can only raise it.
    /// </summary>
    private bool has_clear_mission = false;
    public bool HasClearMission {
        get {
            return has_clear_mission;
        }
    }

    private int receiving_mission_id = -1;

    public void ResponseMission( JsonData j ) {
        has_clear_mission = false;
        // A first entry with id -1 signals an empty list; otherwise every entry under "00" is
        // parsed. For example, three entries give mission_count 3 and keys "00" to "02".
        int mission_count = ( (int)j["00"]["00"]["00"] != -1 ) ? j["00"].Count : 0;
        missions = new Mission[mission_count];
        for ( int i = 0 ; i < mission_count ; i++ ) {
            string i_s = string.Format( "{0:D2}", i );
            missions[i].mission_id = (int)j["00"][i_s]["00"];
            missions[i].type = (int)j["00"][i_s]["01"];
            missions[i].name = j["00"][i_s]["02"].ToString();
            missions[i].description = j["00"][i_s]["03"].ToString();
            missions[i].progress = (int)j["00"][i_s]["04"];
            missions[i].progress_max = (int)j["00"][i_s]["05"];
            int size = j["00"][i_s]["06"].Count;
            missions[i].rewards = new LdbUser.BonusData[size];
            for ( int j1 = 0 ; j1 < size ; j1++ ) {
                string j1_s = string.Format( "{0:D2}", j1 );
                missions[i].rewards[j1].type = (int)j["00"][i_s]["06"][j1_s]["00"];
                missions[i].rewards[j1].param = (int)j["00"][i_s]["06"][j1_s]["01"];
                missions[i].rewards[j1].name = j["00"][i_s]["06"][j1_s]["02"].ToString();
                missions[i].rewards[j1].num = (int)j["00"][i_s]["06"][j1_s]["03"];
                // Monthly pass rewards always show a count of 1.
                if ( missions[i].rewards[j1].type == (int)LdbBill.Entitle.MonthlyPass) {
                    missions[i].rewards[j1].num = 1;
                }
            }
            missions[i].start_time = j["00"][i_s]["07"].ToString();
            missions[i].end_time = j["00"][i_s]["08"].ToString();
            // Only the value 1 counts as true; any other number gives false.
            missions[i].show_remainning_time = (int)j["00"][i_s]["09"] == 1;
            missions[i].is_beginner_mission = (int)j["00"][i_s]["10"] == 1;

            // missions is already assigned, so IsTimeOK finds this just-parsed entry by id and
            // checks its times.
            if ( missions[i].progress >= missions[i].progress_max && IsTimeOK( missions[i].mission_id ) ) {
                has_clear_mission = true;
            }
        }
    }

    /// <summary>
    /// On success, every entry with the received id is removed; the clear flag is recomputed
    /// whether or not the receive succeeded.
    /// </summary>
    public void ResponseMissionReceive( JsonData j ) {
        error_code = (int)j["00"];
        if ( error_code == 0 ) {
            List<Mission> temp_missions = new List<Mission>();
            foreach ( Mission tlm in missions) {
                if ( tlm.mission_id == receiving_mission_id ) {
                    continue;
                } else {
                    temp_missions.Add( tlm );
                }
            }
            missions = temp_missions.ToArray();
        }
        has_clear_mission = false;
        foreach ( Mission tlm in missions ) {
            if ( tlm.progress >= tlm.progress_max && IsTimeOK( tlm.mission_id ) ) {
                has_clear_mission = true;
                break;
            }
        }
    }

    public void SetMissionClearFlag( int flg ) {
        // OR-assignment: 1 sets the flag, and any other value leaves it unchanged, so this call
        // never clears it.
        has_clear_mission |= (flg == 1);
    }

    /// <summary>
    /// Returns only missions of the given type that are in period right now.
    /// </summary>
    public Mission[] GetMissionsByType( int type ) {
        List<Mission> result_ms = new List<Mission>();
        foreach ( var m in missions ) {
            if ( m.type == type && IsTimeOK( m.mission_id ) ) {
                result_ms.Add( m );
            }
        }
        return result_ms.ToArray();
    }

    /// <summary>
    /// Returns a copy; mission_id -1 signals that no mission was found.
    /// </summary>
    public Mission SearchMission( int mission_id ) {
        Mission result;
        result = new Mission();
        result.mission_id = -1;

        foreach ( var m in missions ) {
            if ( m.mission_id == mission_id ) {
                result = m;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Each bound is checked only if it is present and is inclusive, so a mission with no times is
    /// always in period; an unknown id gives false.
    /// </summary>
    public bool IsTimeOK( int mission_id ) {
        Mission mission = SearchMission( mission_id );
        if ( mission.mission_id == mission_id ) {
            // 開催期間を毎回チェックする
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
            DateTime now = ldbUser.GetNow();
            if ( !string.IsNullOrEmpty( mission.start_time ) ) {
                DateTime start_time = DateTime.Parse( mission.start_time );
                if ( now < start_time ) {
                    return false;
                }
            }

            if ( !string.IsNullOrEmpty( mission.end_time ) ) {
                DateTime end_time = DateTime.Parse( mission.end_time );
                if ( now > end_time ) {
                    return false;
                }
            }
            return true;
        } else {
            return false;
        }
    }

    public bool HasBeginnerMission() {
        foreach ( var m in missions ) {
            if ( m.is_beginner_mission ) {
                return true;
            }
        }
        return false;
    }

    public void UpdateMission() {
        // Started by method name, so Unity finds _update_mission by its string name, and renaming
        // the method breaks this call.
        StartCoroutine( "_update_mission" );
    }

    IEnumerator _update_mission() {
        is_networking = true;
        NwCmdMission nw_mission = NetworkManager.Instance.GetCmd<NwCmdMission>();
        nw_mission.ExecCmd();
        while ( !nw_mission.IsFinished() ) {
            yield return null;
        }
        is_networking = false;
    }

    public void Receive( int mission_id ) {
        // String-name form carrying one argument, the mission id.
        StartCoroutine( "_receive", mission_id );
    }

    IEnumerator _receive( int mission_id ) {
        is_networking = true;
        receiving_mission_id = mission_id;
        NwCmdMissionReceive nw_receive = NetworkManager.Instance.GetCmd<NwCmdMissionReceive>();
        nw_receive.ExecCmd( receiving_mission_id );
        while ( !nw_receive.IsFinished() ) {
            yield return null;
        }
        is_networking = false;
    }

    /// <summary>
    /// 2 is set locally when no mission is eligible, and -1 when the response cannot be read;
    /// otherwise it holds the server's code. It is not reset before a request.
    /// </summary>
    public int all_receive_error;

    public void AllReceive( Action<int> on_finished = null ) {
        StartCoroutine( _all_receive( on_finished ) );
    }

    IEnumerator _all_receive( Action<int> on_finished = null ) {
        List<int> ids = new List<int>();
        foreach ( var m in missions ) {
            // Uses the same eligibility rule as has_clear_mission: complete and in period.
            if ( m.progress >= m.progress_max && IsTimeOK( m.mission_id ) ) {
                ids.Add( m.mission_id );
            }
        }
        if ( 0 < ids.Count ) {
            NwCmdMissionReceiveAll nc = NetworkManager.Instance.GetCmd<NwCmdMissionReceiveAll>();
            nc.SetFirstSendTime();
            nc.ExecCmd( ids.ToArray() );
            while ( !nc.IsFinished() ) {
                yield return null;
            }
        } else {
            all_receive_error = 2;
        }

        // The callback runs in both branches, after the command finishes or right away when there
        // is nothing to send.
        if ( on_finished != null ) {
            on_finished( all_receive_error );
        }
    }

    public void ResponseAllReceive( JsonData j ) {
        // A non-object payload leaves all_receive_error at its previous value.
        if ( j.IsObject == true ) {
            try {
                all_receive_error = (int)j["00"];

                // Only success clears the flag; other codes leave it as it was.
                if ( all_receive_error == 0 ) {
                    has_clear_mission = false;
                }
            } catch ( Exception ) {
                all_receive_error = -1;
            }
        }
    }
}
