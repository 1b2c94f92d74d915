/*
 * Spawns the stadium prefab under a root once, and turns its stage gimmicks on or off by moving
 * the whole stadium hierarchy between layer 18 and layer 0.
 */
using UnityEngine;

/// <summary>
///  試合マネージャー スタジアムの管理
/// </summary>
public class MatchManagerStadium : MonoBehaviour
{
	private GameObject _stadium;
	public GameObject prefab_Stadium;
	public GameObject hier_Root;

	void Awake()
	{
		if( prefab_Stadium )
		{
			_stadium = (GameObject)Object.Instantiate(prefab_Stadium);
			if( hier_Root )
			{
				_stadium.transform.parent = hier_Root.transform;
			}
		}
	}

	//----------------------------------------------
	//	ステージギミックOn/Off
	//----------------------------------------------
	public void SetEffect(bool on)
	{
		if(on){
			setLayer(_stadium,18);
		}
		else{
			setLayer(_stadium,0);
		}
	}

	/// <summary>
	/// Recurses depth first, so every descendant gets the same layer.
	/// </summary>
	void setLayer(GameObject go,int layer)
	{
		go.layer = layer;
		for(int i=0;i<go.transform.childCount;i++){
			Transform child = go.transform.GetChild(i);
			setLayer(child.gameObject,layer);
		}
	}
}
