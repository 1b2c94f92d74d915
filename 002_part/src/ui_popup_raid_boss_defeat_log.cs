/*
 * Lists who damaged a defeated raid boss, with the finishing player first. Init fetches the
 * attacker list and shows a connecting popup. OnUpdateRaidAttackerFinish then builds the banners
 * and closes that popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_popup_raid_boss_defeat_log : OneButtonPopup
{
    public GameObject bannerPrefab;
    public GameObject bannerRoot;

    private LdbEventRaid.RaidStatus status;
    private GameObject connectingPopup;

    public void Init(int raidBossId)
    {
        LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
        status = ldb_raid_boss.GetRaidStatus(raidBossId);

        // When the looked-up status has a different id, no fetch starts and the log stays empty.
        if (status.raid_boss_id == raidBossId)
        {
            ldb_raid_boss.onUpdateRaidAttackerFinish = this.OnUpdateRaidAttackerFinish;
            ldb_raid_boss.UpdateRaidAttacker(status.finder_id, status.raid_boss_id);
            connectingPopup = SequenceManager.Instance.OpenPopupFromPopup(
                "ui_popup_connecting",
                new Vector3(0f, 0f, this.transform.localPosition.z - 10f),
                this
                );
        }
    }

    private void OnUpdateRaidAttackerFinish(bool is_error)
    {
        if (is_error)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            return;
        }

        LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
        List<LdbEventRaid.RaidAttacker> list = new List<LdbEventRaid.RaidAttacker>(ldb_raid_boss.raid_attacker);

        // Sorts newest first: for a at 10:00 and b at 10:05 the result is 300, so b sorts ahead.
        // If either attack_time fails to parse, the pair counts as equal.
        list.Sort((a, b) =>
        {
            System.DateTime a_dateTime, b_dateTime;
            if (
                System.DateTime.TryParse(a.attack_time, out a_dateTime)
                && System.DateTime.TryParse(b.attack_time, out b_dateTime)
                )
            {
                return (int)((b_dateTime - a_dateTime).TotalSeconds);
            }
            return 0;
        });

        // Moves the killer to index 0; the break right after is needed because a foreach over a
        // modified List throws on its next step.
        foreach (LdbEventRaid.RaidAttacker attacker in list)
        {
            if (attacker.user_id == status.kill_user_id)
            {
                list.Remove(attacker);
                list.Insert(0, attacker);
                break;
            }
        }

        foreach (LdbEventRaid.RaidAttacker attacker in list)
        {
            if (attacker.dp > 0)
            {
                // Index 0 gets the defeat banner with the boss's gacha_point. When no killer is
                // found, that is the newest attacker, and entries with dp 0 or less get no banner.
                bool is_defeat = (list.IndexOf(attacker) == 0);
                GameObject obj = NGUITools.AddChild(bannerRoot, bannerPrefab);
                obj.GetComponent<RaidBossFriendBanner>().Init(
                    attacker.team_name,
                    attacker.emblem,
                    attacker.keyman_player_id,
                    attacker.user_id,
                    attacker.level,
                    is_defeat,
                    is_defeat ? status.gacha_point : attacker.dp
                );
            }
        }
        bannerRoot.GetComponent<UIGrid>().Reposition();
        connectingPopup.GetComponent<SeqPopup>().Close();
    }
}
