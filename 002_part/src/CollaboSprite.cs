/*
 * Swaps a UISprite to a collaboration atlas while a collaboration is running, and hides or
 * restores it otherwise. RefreshCollaboTexture runs on Awake, and RefreshAllCollaboSprite can
 * rerun it for a whole hierarchy by broadcasting its name as a message. It looks up sprite_name
 * through LoadABCollaboTexture and, on a hit, stores the first atlas it replaces in
 * original_atlas. When GetCollaboInfo returns null, ResetToOriginalIfExpired puts the saved atlas
 * and name back, or hides the object.
 */
using UnityEngine;

/*
 * 常設のコラボ用GUIスプライトを管理します
 */
public class CollaboSprite :MonoBehaviour
{
	[SerializeField] private UISprite target_sprite;
	[SerializeField] private string sprite_name;
	[SerializeField] private int target_collabo_id;

	//	非コラボ時に非表示にする設定かどうか
	[SerializeField] private bool hide_at_not_collabo;

	[SerializeField] private UIAtlas	original_atlas;
	[SerializeField] private string		original_sprite_name = string.Empty;

	LdbCollaboration ldb_collabo;

	private void Awake()
	{
		RefreshCollaboTexture();
	}

	private void RefreshCollaboTexture()
	{
		if( LdbCollaboration.DoCollaboration == false ){
			if( hide_at_not_collabo ){
				gameObject.SetActive(false);
			}
			return;
		}
		ldb_collabo = LDBManager.Instance.GetTable<LdbCollaboration>();
		
		if( target_sprite == null ){
			target_sprite = GetComponent<UISprite>();
		}
		if( target_sprite != null ){
			LdbCollaboration.COLLABO_INFO collabo_info = ldb_collabo.GetCollaboInfo();
			if( collabo_info != null ){
				//スプライトが設定されていなければ今のスプライト名を保存
				if( string.IsNullOrEmpty(sprite_name) ){
					sprite_name = target_sprite.spriteName;
				}
				//	コラボ用オリジナルスプライトを保存
				else if( string.IsNullOrEmpty(original_sprite_name) ){
					original_sprite_name = target_sprite.spriteName;
				}
				//コラボ用リソースを取得する
				UIAtlas atlas = LoadABCollaboTexture.Instance.GetAtlasBySpriteName(sprite_name);
				if( atlas != null ){					
					target_sprite.spriteName = sprite_name;
					if( original_atlas == null ){
						original_atlas = target_sprite.atlas;
					}
					target_sprite.atlas = atlas;
					target_sprite.MakePixelPerfect();
				}
				else{
					// Clearing the saved name makes ResetToOriginal leave spriteName unchanged.
					original_sprite_name = string.Empty;
					if( hide_at_not_collabo ){
						gameObject.SetActive(false);
					}
				}
			}
			else if( hide_at_not_collabo ){
				gameObject.SetActive(false);
			}
		}
		else{
			// With no sprite found, the object is hidden whatever hide_at_not_collabo says.
			gameObject.SetActive(false);
		}
	}
	/**
	 * 通常表示へ戻す
	 */
	private void ResetToOriginal()
	{
		if( LdbCollaboration.DoCollaboration == false ){
			return;
		}
		// Hidden-when-not-collabo sprites are hidden rather than restored.
		if( hide_at_not_collabo ){
			gameObject.SetActive(false);
		}
		else if( target_sprite != null ){
			if( original_atlas != null ){
				target_sprite.atlas = original_atlas;
			}
			if( string.IsNullOrEmpty(original_sprite_name) == false ){
				target_sprite.spriteName = original_sprite_name;
			}
			target_sprite.MakePixelPerfect();							
		}			
	}	
	//	期限切れだったらリセットする
	public void ResetToOriginalIfExpired()
	{
		if( LdbCollaboration.DoCollaboration == false ){
			return;
		}
		LdbCollaboration.COLLABO_INFO collabo_info = ldb_collabo.GetCollaboInfo();
		if( collabo_info == null ){
			ResetToOriginal();
		}
	}
	
	public static void RefreshAllCollaboSprite( GameObject root )
	{
		if( LdbCollaboration.DoCollaboration == false ){
			return;
		}
		// The message name must match the private method's name exactly. DontRequireReceiver lets
		// objects without that method be skipped silently.
		root.BroadcastMessage("RefreshCollaboTexture", SendMessageOptions.DontRequireReceiver);
	}
}
