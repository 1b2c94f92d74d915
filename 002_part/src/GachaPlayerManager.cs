/*
 * Spawns one GachaPlayerController card per player id and cycles through them every five seconds
 * of Time.time. MakeFigure runs as a coroutine started by Init. It builds one card per frame and
 * hides every card after the first. It then waits for the hair and face texture managers and
 * deletes the models returned by each card's Init. Update shows the next card when the five-second
 * bucket changes, and on the following frame removes the current card and advances the index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaPlayerManager : MonoBehaviour
{
	List<GachaPlayerController> players = new List<GachaPlayerController>();
	/// <summary>
	/// Index of the card on show; it wraps by players.Count.
	/// </summary>
	int disp_player_index = 0;
	/// <summary>
	/// Set on the frame the next card appears, so the Disappear call and the index step wait until
	/// the following Update.
	/// </summary>
	bool post_change = false;
	/// <summary>
	/// Time.time divided by 5 and rounded by Convert.ToInt32; e.g. 7.4 gives 1 and 7.6 gives 2.
	/// </summary>
	int old_time = 0;

	List<GameObject> list_model = new List<GameObject>();

	void Awake ()
	{
	}

	void Start ()
	{
		old_time = System.Convert.ToInt32( Time.time / 5.0f );
		post_change = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Cycling runs only with two or more cards; a single card stays as MakeFigure left it.
		if( 1 < players.Count )
		{
			if( post_change )
			{
				players[disp_player_index].Disappear();
				disp_player_index++;
				disp_player_index = disp_player_index % players.Count;

				post_change = false;
			}

			int new_time = System.Convert.ToInt32( Time.time / 5.0f );
			if( new_time != old_time )
			{
				// The next card appears while the current one is still visible; the current card
				// is removed one frame later.
				players[ ( disp_player_index + 1 ) % players.Count ].Appear();
				post_change = true;
			}
			old_time = new_time;
		}
	}

	// 位置・プレハブ・演出を指定しない呼び出し (GachaRare の賞品選手): 原点に、部品と同名のプレハブで、
	// GachaPlayerController の既定の演出 (ALPHA) で出す
	public void Init( int[] _player_mst_ids )
	{
		Init( _player_mst_ids, Vector3.zero, "GachaPlayerController", 0f, GachaPlayerController.E_APPEAR_EFFECT.ALPHA );
	}

	/// <summary>
	/// Init
	/// </summary>
	/// <param name="_player_mst_ids">_player_mst_ids</param>
	/// <param name="_pos">_pos</param>
	/// <param name="_prefab_name">_prefab_name</param>
	/// <param name="_figure_z">_figure_z</param>
	/// <param name="_effect">_effect</param>
	public void Init( int[] _player_mst_ids, Vector3 _pos, string _prefab_name, float _figure_z, GachaPlayerController.E_APPEAR_EFFECT _effect )
	{
		// StartCoroutine requires an active object, so Init does nothing while this object is
		// inactive.
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine( MakeFigure( _player_mst_ids, _pos, _prefab_name, _figure_z, _effect ) );
		}
	}
	
	//Figurecontrollerを生成して、モデル画像を生成する
	IEnumerator MakeFigure( int[] _player_mst_ids, Vector3 _pos, string _prefab_name, float _figure_z, GachaPlayerController.E_APPEAR_EFFECT _effect )
	{
		disp_player_index = 0;
		if( null != _player_mst_ids )
		{
			for( int i = 0; i < _player_mst_ids.Length; i++ )
			{
				GameObject prefab = Resources.Load("Prefabs/UI_Parts/Gacha/" + _prefab_name) as GameObject;
				GameObject go = NGUITools.AddChild( this.gameObject, prefab );
				if ( null != go )
				{
					GachaPlayerController player = go.GetComponent<GachaPlayerController>();
					if( null != player )
					{
						list_model.Add( player.Init( _player_mst_ids[i], _figure_z, _effect ) );
						// Only the first card stays visible; Hide also sets the starting state
						// that Appear animates from.
						if( 0 != i ) player.Hide();
						players.Add( player );
					}
					go.transform.localPosition = _pos;
					go.transform.localScale = Vector3.one;
				}
				// Spreads the card creation over frames, one card per frame.
				yield return null;
			}
		}

		PlayerModelHeadManager.Instance.Release();
		// Blocks until both texture managers report that they have loaded, then waits one more
		// frame before deleting.
		while( !HairTextureManager.Instance.IsLoaded || !FaceTextureManager.Instance.IsLoaded )
		{
			yield return null;
		}

		yield return null;

        //生成したモデルを削除
        foreach( GameObject model in list_model )
        {
            // Entries can be null when a card's Init returned no model.
            ModelManager.Instance.DeleteModel(model);
        }

		yield break;
	}
}
