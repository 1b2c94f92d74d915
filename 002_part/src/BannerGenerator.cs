/*
 * Builds a vertical list of banners from one prefab under a grid object. In Start a subclass fills
 * bannerInformationArray and theNumberOfBanners through CreateBannerInformation. GenerateBanner
 * then destroys any banners already in bannerArray and creates one per entry. Each banner is sent
 * its data, this object as target and a 1-based number, and subclasses can hook
 * AfterGeneratingBanners.
 */
using UnityEngine;
using System.Collections;

public abstract class BannerGenerator : SeqBase {
	public GameObject uiGridObject;
	public GameObject bannerPrefab;
	public int bannerHeight = 144;
	public int bannerInterval = 30;

	protected int theNumberOfBanners;
	protected ArrayList bannerArray = new ArrayList();
	protected ArrayList bannerInformationArray = new ArrayList();
	
	protected abstract void CreateBannerInformation();
	
	void Awake(){
		theNumberOfBanners = 0;
	}
	
	void Start () {
		CreateBannerInformation();
		GenerateBanner();
	}
	
	protected void GenerateBanner(){
		if(bannerArray.Count > 0){
			for(int i = 0; i < bannerArray.Count; i++){
				Destroy((GameObject)bannerArray[i]);
			}
		}
		
		// Row pitch: with the defaults 144 + 30 = 174, so banner i sits at y = -174 * i.
		int interval = bannerHeight + bannerInterval;
		for(int i = 0; i < theNumberOfBanners; i++){
			GameObject banner = (GameObject)Instantiate(bannerPrefab, this.transform.localPosition, Quaternion.identity);
			
			banner.transform.parent = uiGridObject.transform;
			banner.transform.localScale = Vector3.one;
			banner.transform.localPosition = new Vector3(0, -1 * interval * i, 0);
			
			bannerArray.Add(banner);
			
			banner.SendMessage("Initialize", bannerInformationArray[i]);
			banner.SendMessage("SetTargetObject", this.gameObject);
			banner.SendMessage("SetBannerNumber", i + 1);
		}
		AfterGeneratingBanners();
	}

	void Update () {
	
	}
	
	protected virtual void AfterGeneratingBanners(){}
	
	protected virtual void TouchBanner(int bannerId){
		print("Touch Banner" + bannerId);
	}
}
