/*
 * Screen sequence that lists banners. It builds them as the popup version does, but numbers them
 * in reverse. A coroutine then waits until every banner reports its resources loaded and restacks
 * them by measured height, after which ShiftPanel and PostGenerateBanner run. It also owns an
 * optional connecting popup, which it closes on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SeqShowingBanners : SeqBase
{
	public GameObject playerIconManager;

	public int bannerHeight;
	public int bannerInterval;
	public GameObject scrollPanel;
	public float clipAreaHeight;
    public GameObject[] uiGridObject = new GameObject[4];
    public GameObject[] bannerPrefab = new GameObject[4];
    protected ArrayList bannerArray = new ArrayList();
    protected ArrayList bannerInformationArray = new ArrayList();

    private GameObject connectingPopup;   // 通信中ポップアップ

    
	void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Keeps the connecting popup from outliving this sequence.
	/// </summary>
	void OnDestroy()
	{
		CloseConnectingPopup();
	}
	
	protected virtual void Initialize()
	{
		canReturnByHWButton = true;
		
		ResetBanner();
		
        CreateBannerInformation();
        
        GenerateBanner();

		
		// Started by name, so ShiftPanel and PostGenerateBanner run only after the wait below
		// ends, not within Initialize.
		StartCoroutine("_post_create_proc");
	}

	/// <summary>
	/// Polls once per frame. Null entries and objects without a Banner component do not hold up the
	/// wait.
	/// </summary>
	private IEnumerator _post_create_proc()
	{
		// バナーのリソースが揃うまで待つ
        for (;;)
        {
			bool is_all_loaded = true;
			for (int i=0; i<bannerArray.Count; ++i)
			{
				var target = (bannerArray[i]==null)? null : (bannerArray[i] as GameObject).GetComponent<Banner>();
				if (null != target)
				{
					if (!target.IsResourcesLoaded())
					{
						is_all_loaded = false;
						break;
					}
				}
			}
			if (is_all_loaded)
			{
				// 位置調整を行います
				{
					// Each Banner in bannerArray order is placed at the running position, which
					// then drops by its height plus bannerInterval. For example, heights 120 and
					// 80 with interval 10 give y 0 and -130, and the next one starts at -220.
					float banner_position = 0f;
					for (int i=0; i<bannerArray.Count; ++i)
					{
						var target_object = bannerArray[i] as GameObject;
						var target = (null != target_object)? target_object.GetComponent<Banner>() : null;
						if (null != target)
						{
							target_object.transform.localPosition = new Vector3(0f, banner_position, 0f);

							float height = target.GetBannerRealHeight();
							// A negative height means unmeasured and keeps the previous
							// bannerHeight. A measured one is truncated to int and carries on to
							// later banners.
							if (0f <= height)
							{
								bannerHeight = (int) height;
							}

							banner_position -= (bannerHeight + bannerInterval);
						}
					}
				}
				break; // コルーチン抜けます
			}
			
			yield return null;
		}
 
        ShiftPanel();
        
        PostGenerateBanner();
    }

	protected virtual void GenerateBanner()
	{
        for (int i = 0; i < bannerInformationArray.Count; i++)
        {
            for (int j = 0; j < uiGridObject.Length && j < bannerPrefab.Length; j++)
            {
                GameObject m = Instantiate<GameObject>(bannerPrefab[j], gameObject.transform.localPosition, Quaternion.identity);
                m.transform.parent = uiGridObject[j].transform;
                m.transform.localScale = Vector3.one;
                m.transform.localPosition = new Vector3(0, -i * (bannerHeight + bannerInterval), 0);
                // Numbers count down: with 3 entries the first gets 3 and the last gets 1. Number
                // and target are set before Initialize here.
                if (j == 0)
                {
                    m.SendMessage("SetBannerNumber", bannerInformationArray.Count - i);
                    m.SendMessage("SetTargetObject", gameObject);
                }
                m.SendMessage("Initialize", bannerInformationArray[i]);

				bannerArray.Add(m);					
			}
		} 
		
		playerIconManager.SendMessage("Init");
	}

	protected virtual void PostGenerateBanner()
	{
		
	}

	private void ResetBanner()
	{
        for (int i = 0; i < bannerArray.Count; i++)
        {
			Destroy((GameObject)bannerArray[i]);
        }
		bannerArray.Clear();
		bannerInformationArray.Clear();
	}

	protected abstract void CreateBannerInformation();
	protected abstract void ShiftPanel();

    // 通信中ポップアップを開く
    protected void OpenConnectingPopup()
    {
        // Opens at most one popup, placed at this sequence's z minus 30.
        if (connectingPopup == null)
        {
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, this.transform.localPosition.z - 30f), this);
        }
    }

    // 通信中ポップアップを閉じる
    protected void CloseConnectingPopup()
    {
        if (connectingPopup != null)
        {
            // The popup object is expected to carry SeqPopup. The reference is cleared so a later
            // open creates a new one.
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }
}
