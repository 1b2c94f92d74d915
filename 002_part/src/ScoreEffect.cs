/*
 * Shows each side's score digit on two sprites. SetScore sets both sprites to the same digit, 0 to
 * 9. SetScoreUp puts the previous digit on _sprite and the new one on _spriteNext; for example,
 * score 3 gives "score_L_num_2" and "score_L_num_3". Out-of-range values are ignored.
 */
using UnityEngine;

public class ScoreEffect : MonoBehaviour {
	public UISprite[]	_sprite;
	public UISprite[]	_spriteNext;

	public GameObject[]	_emblem;

	public void Initialize( int home_emblem_id, int away_emblem_id )
	{
		if(LoadABEmblem.Instance){
			LoadABEmblem.Instance.CreateEmblem( _emblem[0], home_emblem_id );
			LoadABEmblem.Instance.CreateEmblem( _emblem[1], away_emblem_id );
			// The asset bundle is unloaded only after both emblems have been created.
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
	}

	public void SetScore( int side, int score )
	{
		if( score < 0 ){
			return;
		}
		if( score > 9 ){
			return;
		}
		_sprite[side].spriteName = "score_L_num_" + score;
		_spriteNext[side].spriteName = "score_L_num_" + score;
		_sprite[side].MakePixelPerfect();
		_spriteNext[side].MakePixelPerfect();
	}

	public void SetScoreUp( int side, int score )
	{
		if( score < 1 ){
			return;
		}
		if( score > 9 ){
			return;
		}
		_sprite[side].spriteName = "score_L_num_" + (score-1);
		_spriteNext[side].spriteName = "score_L_num_" + score;
		_sprite[side].MakePixelPerfect();
		_spriteNext[side].MakePixelPerfect();
	}
}
