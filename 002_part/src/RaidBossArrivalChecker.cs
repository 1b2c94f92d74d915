/*
 * Decides whether a raid boss arrival must be announced, runs the announcement, and then calls
 * onFinishArrivalAnnounce. CheckAtHome and Check share one private Check; only the home variant
 * may show a new boss straight as a popup. When the player's own boss has status 1 and is not yet
 * announced, it is marked announced and the full arrival effect plays. The effect's finish opens
 * the popup, and closing the popup fires the callback. Otherwise the callback fires at once, and
 * it is cleared after each call, so it runs once per assignment.
 */
using UnityEngine;

public class RaidBossArrivalChecker : MonoBehaviour
{
    public delegate void OnFinishArrivalAnnounce();
    public OnFinishArrivalAnnounce onFinishArrivalAnnounce;

    /// <summary>
    /// Kept from the last Check so FinishArrivalEffect can release the AddChild made before the
    /// effect; it may be null.
    /// </summary>
    private SeqBase seq_base;

    public void CheckAtHome(SeqBase seq)
    {
        Check(true, seq);
    }

    public void Check(SeqBase seq)
    {
        Check(false, seq);
    }

    private void Check(bool isHome, SeqBase seq)
    {
        seq_base = seq;

        LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
        if (!ldb_event.IsEventFinished(LdbEvent.Event_Type.Raid))
        {
            LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
            if (ldb_raid_boss.raid_status != null && ldb_raid_boss.raid_status.Length > 0)
            {
                LdbEventRaid.RaidStatus new_boss = ldb_raid_boss.GetNewRaidBoss();
                // An id of -1 means no boss was found; with no new boss nothing is announced and
                // the callback fires below.
                if (new_boss.raid_boss_id != -1)
                {
                    LdbEventRaid.RaidStatus my_boss = ldb_raid_boss.GetMyRaidBoss();
                    if (my_boss.raid_boss_id != -1)
                    {
                        if (my_boss.status == 1)
                        {
                            if (!ldb_raid_boss.CheckRaidBossStatus(my_boss.raid_boss_id, LdbEventRaid.RaidBossActionType.ANNOUNCED))
                            {
                                if(seq_base != null)
                                {
                                    seq_base.AddChild();
                                }
                                ldb_raid_boss.SetAnnounced(my_boss.raid_boss_id);
                                ShowRaidBossArrivalEffect(my_boss.raid_boss_id);
                                return;
                            }
                        }
                    }

                    // Reached when the own-boss branch did not return; away from home a new boss
                    // is not announced here and control falls through to the callback.
                    if (isHome)
                    {
                        ldb_raid_boss.SetAnnounced(new_boss.raid_boss_id);
                        ShowRaidBossArrivalPopup(new_boss.raid_boss_id);
                        return;
                    }
                }
            }
        }

        if (onFinishArrivalAnnounce != null)
        {
            onFinishArrivalAnnounce();
            onFinishArrivalAnnounce = null;
        }
    }

    private void ShowRaidBossArrivalEffect(int raidBossId)
    {
        // Destroy is deferred to the end of the frame, so this screen-sized trigger at z -100 only
        // exists during the frame in which the effect prefab is added.
        BoxCollider box_collider = this.gameObject.AddComponent<BoxCollider>();
        box_collider.isTrigger = true;
        box_collider.center = new Vector3(0f, 0f, -100f);
        box_collider.size = new Vector3(UiConfig.SCREEN_WIDTH, UiConfig.SCREEN_HEIGHT, 1.0f);

        GameObject prefab = (GameObject)Resources.Load("Prefabs/UI_Parts/EventTop/RaidBoss/RaidBossArrivalEffect");
		GameObject obj = NGUITools.AddChild(this.gameObject, prefab);
        obj.transform.localPosition = new Vector3(0f, 0f, -20f);
        // onFinish is set before Init, so it is in place before the effect's coroutine starts.
        obj.GetComponent<RaidBossArrivalEffect>().onFinish = FinishArrivalEffect;
        obj.GetComponent<RaidBossArrivalEffect>().Init(raidBossId);
        Destroy(box_collider);
    }

    // 襲来演出が終わったとき
    private void FinishArrivalEffect(int raidBossId)
    {
        if (seq_base != null)
        {
            seq_base.RemoveChild();
        }
        ShowRaidBossArrivalPopup(raidBossId);
    }

    private void ShowRaidBossArrivalPopup(int raidBossId)
    {
        // 親ポップアップにつなげる
        SeqBase parent_popup = this.gameObject.GetComponent<SeqBase>();
        // With no SeqBase on this object or its parents, no popup opens and
        // onFinishArrivalAnnounce is not called.
        if(parent_popup == null)
        {
            parent_popup = NGUITools.FindInParents<SeqBase>(this.gameObject);
        }

        // ポップアップを表示する
        if (parent_popup != null)
        {
            GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_raid_boss_arrival", new Vector3(0f, 0f, -20f), parent_popup);
            obj.GetComponent<ui_popup_raid_boss_arrival>().Init(raidBossId);
            obj.GetComponent<OneButtonPopup>().onTouchButton = this.OnClosePopup;
        }
    }

    // ポップアップが終わったとき
    private void OnClosePopup()
    {
        if (onFinishArrivalAnnounce != null)
        {
            onFinishArrivalAnnounce();
            onFinishArrivalAnnounce = null;
        }
    }
}
