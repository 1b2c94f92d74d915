/*
 * Shows the event banner on the gacha top and opens its linked information popup when tapped.
 * LoadResources reads the event banner info and starts downloading its base banner, and
 * IsLoadedResources polls that download. Init stores the information id and starts the Setting
 * coroutine. Setting either places the banner or hides the banner area and its button when there
 * is none, then adds a collider and sets IsInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//-----------------------------------------------
public class GachaEventBanner : MonoBehaviour
{
    public GameObject go_additional_banner;
    public GameObject go_button;
    public GachaTop root_seq_base;

    private LdbGacha.EventBanner event_banner;
    private int add_banner_id = -1;
    private int news_id = -1;

    /// <summary>
    /// Becomes true only at the end of Setting, so callers can wait on IsInit until the banner and
    /// collider are in place.
    /// </summary>
    protected bool is_init = false;
    public bool IsInit
    {
        get { return this.is_init; }
    }

    private void OnDestroy()
    {
        base.StopCoroutine("Setting");
    }

    public void LoadResources()
    {
        LdbGacha ldbGacha = LDBManager.Instance.GetTable<LdbGacha>();
        this.event_banner = ldbGacha.EventBannerInfo;

        add_banner_id = event_banner.base_banner_id;

        List<int> list = new List<int>();
        if (0 <= add_banner_id) {
            list.Add(add_banner_id);
        }

        // Called even with an empty list when the event has no base banner.
        BannerManager.Instance.StartDownload(list.ToArray());
    }
    public bool IsLoadedResources()
    {
        if( 0 <= this.add_banner_id )
        {
            if (BannerManager.Instance.isLoading()) return false;

            if ( 0 <= this.add_banner_id && !BannerManager.Instance.isReadyData(add_banner_id))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// インフォメーションIDを設定し、バナーの表示を開始する
    /// </summary>
    public void Init()
    {
        this.news_id = this.event_banner.infomation_id;

        // The coroutine is started only when the object is active, since Unity cannot run
        // coroutines on an inactive object; otherwise IsInit stays false.
        if (this.gameObject.activeInHierarchy)
        {
            base.StartCoroutine("Setting");
        }
    }

    private IEnumerator Setting()
    {
        // Each null yield waits one frame: the sprite is created a frame after Init, and its pivot
        // and position are set a frame after that.
        yield return null;

        if (null != this.go_additional_banner && 0 <= add_banner_id)
        {
            this.go_additional_banner.SetActive(true);

            Vector3 pos = new Vector3(320.0f, 0.0f, 0.0f);
            GameObject go_banner_sprite = BannerManager.Instance.CreateBannerSprite(
                add_banner_id, go_additional_banner, pos, Vector3.zero, null);

            yield return null;

            if ( null != go_banner_sprite)
            {
                UISprite sp = go_banner_sprite.GetComponent<UISprite>();
                if( null != sp)
                {
                    sp.pivot =  UIWidget.Pivot.Top;
                }
                go_banner_sprite.transform.localPosition = pos;
            }
        }
        else if (null != this.go_additional_banner)
        {
            // With no banner id, the banner area and its button are both hidden, so there is
            // nothing left to tap.
            this.go_additional_banner.SetActive(false);

            if (null != this.go_button)
            {
                this.go_button.SetActive(false);
            }
        }

        yield return null;

        BoxCollider bc = NGUITools.AddWidgetCollider(gameObject);
        Vector3 center = bc.center;
        center.z = 0.0f;
        bc.center = center;

        this.is_init = true;
    }

	void Start()
    {
	}

	void Update()
    {
    }

    /// <summary>
    /// クリック時、インフォメーションウィンドウを表示する
    /// </summary>
    private void OnClick()
    {
        // A negative information id means no page is linked, so the tap does nothing.
        if (0 <= this.news_id)
        {
            LdbInformation ldb = LDBManager.Instance.GetTable<LdbInformation>();
            LdbInformation.Information tmp = ldb.SearchInformation( this.news_id );

            if (0 <= tmp.info_id)
            {
                 SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0.0f, 0.0f, -15.0f), this.root_seq_base);

                // The opened popup is located by its instantiated clone name so its content and
                // close callback can be set.
                ui_popup_information uiObj = GameObject.Find("ui_popup_information(Clone)").GetComponent<ui_popup_information>();
                if( null != uiObj )
                {
                    if( null != this.root_seq_base ) this.root_seq_base.SetBackSequence(string.Empty);

                    uiObj.Init(tmp);
                    uiObj.onTouchButton = this.OnFinishInfo;
                    SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
                }
            }
        }
    }

    /// <summary>
    /// インフォウィンドウを閉じた後の処理
    /// </summary>
    private void OnFinishInfo()
    {
        if( null != this.root_seq_base ) this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
    }

    /// <summary>
    /// Gachaをとったら、真ん中の画像を削除、webviewがある場合の処置
    /// </summary>
    public void RemoveBanner()
    {
        // Destroys every child of the banner area, including the sprite made by Setting; Unity
        // removes them at the end of the frame.
        foreach (Transform child in this.go_additional_banner.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }
}
