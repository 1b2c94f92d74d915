/*
 * Fills the event detail popup from the raid table on Awake and stacks the title and two messages
 * downward, each separated by space. It then sizes the collider on messageRoot to the stacked
 * height.
 */
using UnityEngine;

public class ui_popup_raid_boss_event_detail : OneButtonPopup
{
    //要素の取得
    public GameObject mainBannerRoot;
    public GameObject messageRoot;
    public UILabel message_title;
    public UILabel message_1;
    public UILabel message_2;

    public float space;

    void Awake()
    {
        LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
        int[] banner_ids = { ldb_raid_boss.detail_banner_id };
        BannerManager.Instance.StartDownload(banner_ids);
        BannerManager.Instance.CreateBannerSprite(ldb_raid_boss.detail_banner_id, mainBannerRoot, Vector3.zero, Vector3.zero);
        message_title.text = ldb_raid_boss.detail_message;
        message_1.text = ldb_raid_boss.detail_message_2;
        message_2.text = ldb_raid_boss.detail_message_3;

        // For example, a title 40 high, space 10, message_1 100 high and message_2 60 high put
        // message_1 at y -50 and message_2 at y -160, for a total of 220.
        float currentPos = 0f;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(messageRoot.transform, message_title.transform);
        currentPos += bounds.size.y;
        currentPos += space;

        message_1.transform.localPosition = new Vector3(message_1.transform.localPosition.x, -currentPos, message_1.transform.localPosition.z);
        bounds = NGUIMath.CalculateRelativeWidgetBounds(messageRoot.transform, message_1.transform);
        currentPos += bounds.size.y;
        currentPos += space;

        message_2.transform.localPosition = new Vector3(message_2.transform.localPosition.x, -currentPos, message_2.transform.localPosition.z);
        bounds = NGUIMath.CalculateRelativeWidgetBounds(messageRoot.transform, message_2.transform);
        currentPos += bounds.size.y;

        BoxCollider collider = messageRoot.GetComponent<BoxCollider>();
        collider.size = new Vector3(UiConfig.SCREEN_WIDTH, currentPos, 1f);
        // Centred half the height down, so the collider runs from y 0 to -currentPos; a height of
        // 220 gives a centre of -110.
        collider.center = new Vector3(0f, -currentPos * 0.5f, 0f);
    }
}
