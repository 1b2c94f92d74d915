/*
 * Builds one banner per friend who has fought a raid boss, grouped by raid. Raids come from
 * raid_status minus those with join_flag 2, newest start time first. Each raid's friends come from
 * raid_friend, matched by boss id, with a non-zero match count and an attack no earlier than the
 * stored history time. They are ordered killer first, then latest attack, and each gets a banner
 * under bannerRoot. After every banner is built, SetRaidHistoryTimeNow restamps the history time
 * that this filter reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ui_popup_raid_boss_friend_activity : OneButtonPopup {

    public GameObject bannerPrefab;
    public GameObject bannerRoot;

    void Awake() {
        var ler = LDBManager.Instance.GetTable<LdbEventRaid>();

        List<LdbEventRaid.RaidStatus> raidStatuses = new List<LdbEventRaid.RaidStatus>();
        foreach (var rs in ler.raid_status) {
            if (rs.join_flag == 2) continue;
            raidStatuses.Add(rs);
        }

        // Sorts by descending start time, because b minus a is positive when b is later: a at
        // 10:00 and b at 11:00 gives 3600, so b goes first. A pair where either time fails to
        // parse compares as 0.
        raidStatuses.Sort((LdbEventRaid.RaidStatus a, LdbEventRaid.RaidStatus b) => {
            DateTime timeA;
            DateTime timeB;
            if (DateTime.TryParse(a.start_time, out timeA) && DateTime.TryParse(b.start_time, out timeB)) {
                return (int)(timeB - timeA).TotalSeconds;
            }
            return 0;
        });

        var raidFriends = new List<LdbEventRaid.RaidFriend>();
        foreach (var rs in raidStatuses) {
            // The list is shared across raids, so it is cleared here to keep each raid's banners
            // to its own friends.
            raidFriends.Clear();

            foreach (var rf in ler.raid_friend) {
                if (rf.raid_boss_id != rs.raid_boss_id || rf.match_count == 0) continue;

                var historyTime = ler.GetRaidHistoryTime();
                DateTime time;
                DateTime attackTime;

                // A friend is dropped only when a history time is set (not NO_VALUE), both times
                // parse, and the attack is strictly earlier; any parse failure keeps the friend.
                if (historyTime != LDBManager.Instance.GetTable<LdbKeyValue>().NO_VALUE && 
                    DateTime.TryParse(historyTime, out time) && DateTime.TryParse(rf.last_attack_time, out attackTime) && attackTime < time)
                {
                    continue;
                }

                raidFriends.Add(rf);
            }

            raidFriends.Sort((LdbEventRaid.RaidFriend a, LdbEventRaid.RaidFriend b) => {
                // The friend whose event_id equals kill_user_id is ordered ahead of everyone else.
                if (rs.kill_user_id == a.event_id) return rs.kill_user_id == b.event_id ? 0 : -1;
                else if (rs.kill_user_id == b.event_id) return 1;

                DateTime timeA;
                DateTime timeB;
                bool parsedA = DateTime.TryParse(a.last_attack_time, out timeA);
                bool parsedB = DateTime.TryParse(b.last_attack_time, out timeB);
                if (parsedA && parsedB) {
                    // Reversed comparison, so the latest attack comes first.
                    return timeB.CompareTo(timeA);
                } else {
                    // A friend whose attack time fails to parse is placed after one whose time
                    // parses; two unparsable times compare equal.
                    return parsedA == parsedB ? 0 : (parsedA ? -1 : 1);
                }
            });

            foreach (var rf in raidFriends) {
                var dp = rf.dp;

                // For a raid with status 2, the killer's banner gets dp -1 instead of its own dp.
                if (rs.status == 2 && rs.kill_user_id == rf.event_id) {
                    dp = -1;
                }

                // The shown time is the later of last login and last attack: login 09:00 with
                // attack 10:30 shows 10:30.
                var time = DateTime.Parse(rf.lastlogin);
                DateTime attackTime;
                if (DateTime.TryParse(rf.last_attack_time, out attackTime) && attackTime > time) {
                    time = attackTime;
                }

                var go = NGUITools.AddChild(bannerRoot, bannerPrefab);
                go.GetComponent<RaidBossFriendActivityBanner>().Init(rf.match_count, dp, rf.team_name, rf.emblem, rf.keyman_player_id, rf.event_id, rf.level, rs.team_name, rs.level, time);
            }
        }

        // Runs after all banners for all raids are built.
        ler.SetRaidHistoryTimeNow();
    }
}
