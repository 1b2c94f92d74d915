using UnityEngine;
using System.Collections;

/// <summary>
/// Event top screen: shows the event banner and sizes the screen collider to fit it.
/// </summary>
public class FriendEventTop : MonoBehaviour
{
    private ui_friend_event_top parent_seq;
    private LdbFriendEvent ldb_friend_event;

    [SerializeField] private GameObject banner_parent;
    [SerializeField] private BoxCollider collider;

    private void Awake ()
    {
        ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
    }

    public void Init (ui_friend_event_top parent)
    {
        parent_seq = parent;
        StartCoroutine(init());
    }

    // 初期化
    private IEnumerator init ()
    {
        yield return StartCoroutine(parent_seq.LoadBanner(ldb_friend_event.info.top_banner_id, banner_parent));
        // Waits for the banner to finish loading, then one more frame before measuring bounds,
        // so the banner is included in the measurement.
        yield return null;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
        collider.center = new Vector3(0, bounds.center.y, 0);
        collider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0);
    }
}
