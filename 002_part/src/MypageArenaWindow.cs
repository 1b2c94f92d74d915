/*
 * Sets up the arena window on my page. Awake shows the lock mask until the ArenaRelease guide flag
 * is set. Start shows the win count centred and downloads the event logo when EventGraphicIdHome
 * is positive. When the arena is closed, Start also pauses the child button and darkens every
 * child widget. LoadTexture waits until the banner manager stops loading, then creates the logo
 * sprite under campaign_logo.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マイページ上のアリーナウィンドウを制御するスクリプト
/// </summary>
public class MypageArenaWindow : MyPageWindow
{
    /// <summary>
    /// 勝利数の表示
    /// </summary>
    public DisplayNumber win_count;

    /// <summary>
    /// イベント用バナーの親
    /// </summary>
    public GameObject campaign_logo;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        LdbTutorial ldb = LDBManager.Instance.GetTable<LdbTutorial>();
        if (!ldb.GetGuideFlag(LdbTutorial.GuideMode.ArenaRelease))
        {
            SetLockMask(true);
        }
    }

    /// <summary>
    /// 初回描画直前に呼ばれる更新処理
    /// </summary>
    private void Start()
    {
        // 勝利数を設定
        SetWinCountNumber();

        LdbArena ldb = LDBManager.Instance.GetTable<LdbArena>();
        // A zero or negative id means no event graphic is loaded.
        if (ldb.EventGraphicIdHome > 0)
        {
            StartCoroutine(LoadTexture(ldb.EventGraphicIdHome));
        }

        if (!ldb.IsArenaOpen)
        {
            // アリーナがクローズならボタンを押せなくするよ
            UIButtonColorInChildren btn = gameObject.GetComponentInChildren<UIButtonColorInChildren>();
            // The button is paused only if a UIButtonColorInChildren exists among the children.
            if (null != btn)
            {
                btn.Pause(true);
            }
            // ロックマスクが出ていない時の色をグレーアウト処理する
            foreach (UIWidget target in gameObject.GetComponentsInChildren<UIWidget>(true))
            {
                // Halves red, green and blue and keeps alpha, e.g. (1, 0.8, 0.6, 1) becomes (0.5,
                // 0.4, 0.3, 1). The true argument includes inactive children.
                target.color = new Color(target.color.r * 0.5f,
                                         target.color.g * 0.5f,
                                         target.color.b * 0.5f,
                                         target.color.a);
            }
        }
    }

    /// <summary>
    /// 勝利数をセットする
    /// </summary>
    private void SetWinCountNumber()
    {
        LdbArena ldb = LDBManager.Instance.GetTable<LdbArena>();
        win_count.SendMessage("SetNumber", ldb.WinCount);

        // 文字の中心座標がアリーナの中心になるようにポジションを再調整する
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(win_count.transform);
        Vector3 position = win_count.transform.localPosition;
        // Moving x to minus the bounds centre puts the text centre at x 0 in the parent; e.g. a
        // centre of 30 gives x -30.
        position.x = -(bounds.center.x);
        win_count.transform.localPosition = position;
    }

    /// <summary>
    /// イベント用のバナー画像をロードする
    /// </summary>
    /// <param name="tex_id">イベント用バナーのテクスチャID</param>
    private IEnumerator LoadTexture(int tex_id)
    {
        BannerManager.Instance.StartDownload(new int[] { tex_id });

        // This waits for the loading state as a whole, not for this particular id.
        while (BannerManager.Instance.isLoading())
        {
            yield return null;
        }

        // サムネイルアイコン
        GameObject banner_sprite = BannerManager.Instance.CreateBannerSprite(
											tex_id, campaign_logo, Vector3.zero, Vector3.zero );
        if (banner_sprite != null)
        {
            UISprite sprite = banner_sprite.GetComponent<UISprite>();
            // A top-left pivot with zero position puts the sprite's top-left corner at
            // campaign_logo's origin.
            sprite.pivot = UIWidget.Pivot.TopLeft;
            sprite.transform.localPosition = Vector3.zero;
        }
    }
}
