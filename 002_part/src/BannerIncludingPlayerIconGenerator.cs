/*
 * Builds rows of banners across four columns, each column with its own prefab and grid parent.
 * Start asks the subclass to fill bannerInformationArray and theNumberOfBanners, then creates four
 * banners per row at the same height. Only the first column's banner gets the row data, a 1-based
 * number and this object as target. After all rows exist, the player icon manager is sent Init.
 */
using UnityEngine;
using System.Collections;

public abstract class BannerIncludingPlayerIconGenerator : SeqBase {
	public GameObject playerIconManager;
	public GameObject[] uiGridObject = new GameObject[4];
	public GameObject[] bannerPrefab = new GameObject[4];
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

		int interval = bannerHeight + bannerInterval;
		for(int i = 0; i < theNumberOfBanners; i++){
			// bannerArray is filled row by row, four entries per row, so row i column j is at
			// index i * 4 + j (row 1, column 2 gives 6).
			for(int j = 0; j < 4; j++){
				GameObject banner = (GameObject)Instantiate(bannerPrefab[j], this.transform.localPosition, Quaternion.identity);
				
				banner.transform.parent = uiGridObject[j].transform;
				banner.transform.localScale = Vector3.one;
				banner.transform.localPosition = new Vector3(0, -1 * interval * i, 0);
				
				bannerArray.Add(banner);
				
				if(j == 0){
					// The first-column banner receives its row's entry from
					// bannerInformationArray.
					banner.SendMessage("Initialize", bannerInformationArray[i]);
					banner.SendMessage("SetBannerNumber", i + 1);
					banner.SendMessage("SetTargetObject", this.gameObject);
	
					//１枚目のバナーにつく矢印を消す
					if(i == 0){
						GameObject arrow = banner.transform.FindChild("Arrow").gameObject;
						if(arrow != null){ Destroy(arrow); }
					}
				}
			}
		}
		
		playerIconManager.SendMessage("Init");

		print("banner generate end");
	}

	void Update () {
	
	}
	
	protected virtual void TouchBanner(int bannerId){
		print("Touch Banner" + bannerId);
	}
}
