/*
 * On Start, loads the event banner prefab from Resources and adds five copies as children, stacked
 * downward by the y scale of the prefab's Background, so with height 100 the third banner sits at
 * y = -200.
 */
using UnityEngine;

public class EventTopBannerGenerator : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		GenerateBanners(5);
	}
	
	private void GenerateBanners(int num){
		GameObject banner = (GameObject)Resources.Load("Prefabs/UI_Parts/EventTop/Banner");
		float bgTextureHeight = banner.transform.FindChild("Background").localScale.y;
		
		for(int i = 0; i < num; i++){
			GameObject newBanner = NGUITools.AddChild(gameObject, banner);
			newBanner.transform.localPosition = new Vector3(0f, bgTextureHeight * -i, 0f);
		}	
	}
}
