/*
 * Spawns an emblem through the LoadABEmblem singleton at a chosen size class, parents it at this
 * object's origin, and unloads the emblem asset bundle when any instance is destroyed. Subclasses
 * pick the size in Init.
 */
using UnityEngine;
using System;

// PG-EMBLEM用のbase
public class UI_PG_EmblemControllerBase : MonoBehaviour
{
	private SIZE emblem_size;
	private GameObject go_emblem;
	private Vector3[] size_xyz = new Vector3[] {
		new Vector3( 52f, 63f, 1f),
		new Vector3(128f,128f, 1f),
		new Vector3(190f,190f, 1f),
		new Vector3(250f,250f, 1f) 
	};

	protected enum SIZE
	{
		S,
		M,
		M2,
		L,
	}

	void OnDestroy() {
		if( null != LoadABEmblem.Instance ){
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
	}

	public virtual void Init( int emblem_id ){}

	protected void SetUp( int emblem_id, SIZE size )
	{
		LoadABEmblem emblem_load = LoadABEmblem.Instance;
		if( null != emblem_load ){
			emblem_size = size;
			// Enum order indexes size_xyz: M2 has value 2, so the emblem gets scale 190 x 190 x 1,
			// and S gets 52 x 63 x 1.
			go_emblem = emblem_load.CreateEmblem( emblem_id, new Vector3(0f, 0f, 0f), size_xyz[Convert.ToInt32(emblem_size)] );
			if( null != go_emblem ){
				go_emblem.transform.parent = transform;
				go_emblem.transform.localPosition = Vector3.zero;
			}
		}
	}
}
