/*
 * Creates one reward banner per collection total reward, stacking them downward under this object
 * and growing the parent's box collider to cover each added row.
 */
using UnityEngine;
using System.Collections;

public class ItemCollectEventTopBannerGenerator : MonoBehaviour {

	private ArrayList bannerInformationArray = new ArrayList();

	void Start() {
		GetBannerInformation();
		GenerateBanners();
	}

	void GetBannerInformation() {
		LdbEventCollection.CollectionTotalReward[] informationArray = LDBManager.Instance.GetTable<LdbEventCollection>().collection_total_reward;
		// A null reward list leaves the array empty, so no banners are made.
		if( informationArray == null ) {
			return;
		}
		for( int i = 0; i < informationArray.Length; ++i ) {
			bannerInformationArray.Add( informationArray[i] ); 
		}
	}

	void GenerateBanners() {
		GameObject bannerPrefab = ( GameObject )Resources.Load( "Prefabs/UI_Parts/ItemCollect/Banner" );
		float bgHeight = bannerPrefab.transform.Find( "Background" ).localScale.y;
		for( int i = 0; i < bannerInformationArray.Count; ++i ) {
			GameObject banner = NGUITools.AddChild( this.gameObject, bannerPrefab );
			banner.SendMessage( "Initialize", (LdbEventCollection.CollectionTotalReward)bannerInformationArray[i] );
			// Each banner sits one background height below the previous one: with height 100,
			// banner 2 is at y −200.
			banner.transform.localPosition = new Vector3( 0.0f, bgHeight * -i, 0.0f );

			transform.parent.GetComponent<BoxCollider>().size += new Vector3( 0.0f, 118.0f, 0.0f );
			// Moving the centre down by half of the 118 growth keeps the collider's top edge fixed
			// and extends only its bottom.
			transform.parent.GetComponent<BoxCollider>().center += new Vector3( 0.0f, -59.0f, 0.0f );
		}
	}
}
