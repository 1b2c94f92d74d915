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
        StartCoroutine(parent_seq.LoadBanner(ldb_friend_event.info.top_banner_id, banner_parent));
        // Waits one frame before measuring bounds; the banner is loaded by a separate coroutine,
        // so it may not be included in the measurement yet.
        yield return null;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
        collider.center = new Vector3(0, bounds.center.y, 0);
        collider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0);
    }
}
