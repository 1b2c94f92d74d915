/*
 * Popup sequence that lists banners. On Start it destroys earlier banners and lets the subclass
 * fill bannerInformationArray. It then makes one copy of each prefab slot per entry and finally
 * runs ShiftPanel and the PostGenerateBanner hook. Spacing is fixed at bannerHeight plus
 * bannerInterval, and nothing waits for banner resources.
 */
using System.Collections;
using UnityEngine;

public abstract class SeqPopupShowingBanners : SeqPopup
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

    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    protected virtual void Initialize()
    {
        ResetBanner();
        
        CreateBannerInformation();

        GenerateBanner();
        
        ShiftPanel();
        
        PostGenerateBanner();
    }

	/// <summary>
	/// Row i in every grid sits at y = -i*(bannerHeight+bannerInterval). For example, height 100
	/// and interval 10 put the third entry (i=2) at -220.
	/// </summary>
	protected virtual void GenerateBanner()
	{
        for (int i = 0; i < bannerInformationArray.Count; i++)
        {
            // A slot is used only while both arrays have it, and its uiGridObject entry must be
            // set.
            for (int j = 0; j < uiGridObject.Length && j < bannerPrefab.Length; j++)
            {
                GameObject m = Instantiate<GameObject>(bannerPrefab[j], gameObject.transform.localPosition, Quaternion.identity);
                m.transform.parent = uiGridObject[j].transform;
                m.transform.localScale = Vector3.one;
                m.transform.localPosition = new Vector3(0, -i * (bannerHeight + bannerInterval), 0);
                m.SendMessage("Initialize", bannerInformationArray[i]);
                bannerArray.Add(m);
                // Only the slot-0 copy gets a number (1-based, top first) and this sequence as its
                // touch target. Those arrive after Initialize has already been sent.
                if (j == 0)
                {
                    m.SendMessage("SetBannerNumber", i + 1);
                    m.SendMessage("SetTargetObject", gameObject);
                }
            }
        }
		
		// Sent after every banner exists, so playerIconManager must be assigned.
		playerIconManager.SendMessage("Init");
	}

	protected virtual void PostGenerateBanner()
	{
		
	}

    /// <summary>
    /// Objects are destroyed before the list is cleared, so a rebuild leaves no earlier banners
    /// behind.
    /// </summary>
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
}
