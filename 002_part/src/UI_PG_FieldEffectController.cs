/*
 * Drives up to four attribute effect sprites on the field, each found by child name in Awake. Init
 * gives all of them one sprite name chosen by index and shows the third and fourth sprites only
 * for index 2. When asked, it also starts an endless ping-pong alpha tween whose updates reach
 * UpdateAlpha, which sets the same alpha on every sprite found. PauseEffectAnimation holds or
 * resumes that tween.
 */
using UnityEngine;

// 特殊効果試合用のフィールドエフェクトを制御
public class UI_PG_FieldEffectController : MonoBehaviour
{
	private UISprite sp_effect;
	private UISprite sp_effect2;
	private UISprite sp_effect3;
	private GameObject go_effect3;
	private UISprite sp_effect4;
	private GameObject go_effect4;

	// FIELD_EFFECT に登録してある effect の配列
	private string[] effect_sp_name = new string[] {
		"field_EF_DF_zokusei_pow",
		"field_EF_DF_zokusei_spe",
		"field_EF_DF_zokusei_tch",
		"field_EF_DF_zokusei"
	};

    void Awake() {
        
        GameObject go_eff = null;
        
        Transform	tf_eff = transform.Find("Sprite_AttributeEffect");  
        
        if (null != tf_eff) {
            go_eff = tf_eff.gameObject;
        }
        
        if (null != go_eff) {
            sp_effect = go_eff.GetComponent<UISprite>();
        }
        
        tf_eff = transform.Find("Sprite_AttributeEffect2");  
        
        if (null != tf_eff) {
            go_eff = tf_eff.gameObject;
        }
        
        if (null != go_eff) {
            sp_effect2 = go_eff.GetComponent<UISprite>();
        }
        
        tf_eff = transform.Find("Sprite_AttributeEffect3");
        
        if (null != tf_eff) {
            go_effect3 = tf_eff.gameObject;
        }
        
        if (null != go_effect3) {
            sp_effect3 = go_effect3.GetComponent<UISprite>();
            // The third and fourth sprites start hidden; only Init with attribute index 2 turns
            // them on.
            go_effect3.SetActive(false);
        }
        
        tf_eff = transform.Find("Sprite_AttributeEffect4");
        
        if (null != tf_eff) {
            go_effect4 = tf_eff.gameObject;
        }
        
        if (null != go_effect4) {
        	sp_effect4 = go_effect4.GetComponent<UISprite>();
        	go_effect4.SetActive(false);
        }
    }
    void Start(){
    }

    void Update(){
    	
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_attribute_index">_attribute_index.</param>
	/// <param name="_use_alpha_anim">If set to <c>true</c> use alpha animation.</param>
	public void Init(int _attribute_index, bool _use_alpha_anim = false){
		
		// シーンを開始時に、テクスチャを登録しないと false -> true にしたときに画像が真っ白になる
		if(null != sp_effect) {
			// Index 2 is the only case that shows the extra sprites. Any other index hides them
			// again, so calling Init again with a new index switches them correctly.
			if(2 == _attribute_index){
				if(null != go_effect3){
					go_effect3.SetActive(true);
				}
				if(null != go_effect4){
					go_effect4.SetActive(true);
				}
			} else {
				if(null != go_effect3) {
					go_effect3.SetActive(false);
	           	}
				if(null != go_effect4) {
	           		go_effect4.SetActive(false);
				}
			}
			
			if (_use_alpha_anim) {
				
				// Every sprite receives sp_effect's colour with alpha 0, so the others take on its
				// RGB as well, not just its transparency. The tween then moves alpha between 0 and
				// 1, taking 0.5 seconds per direction.
				Color col = sp_effect.color;
				col.a = 0f;
				sp_effect.color = col;
				
				if(null != sp_effect2) {
					sp_effect2.color = col;
				}
				
				if(null != sp_effect3) {
					sp_effect3.color = col;
				}
				if(null != sp_effect4) {
					sp_effect4.color = col;
				}
				
				iTween.ValueTo (
					gameObject,
					iTween.Hash(
						"from",			0,
						"to",			1,
						"time",			0.5,
						"delay",		0,
						"onupdate",		"UpdateAlpha",
						"looptype",		iTween.LoopType.pingPong
					)
				);
			}
			
			// The index must be 0 to 3 to match the four names, and the same name goes to every
			// sprite.
			sp_effect.spriteName = effect_sp_name[_attribute_index];
			
			if(null != sp_effect2) {
				sp_effect2.spriteName = effect_sp_name[_attribute_index];
			}
			
			if(null != sp_effect3) {
				sp_effect3.spriteName = effect_sp_name[_attribute_index];
			}
			if(null != sp_effect4) {
				sp_effect4.spriteName = effect_sp_name[_attribute_index];
			}
		}
	}
	
	/// <summary>
	/// テクスチャのアルファ値を更新コールバック
	/// </summary>
	/// <param name="_val">_val.</param>
	private void UpdateAlpha( float _val ){
		// Each sprite keeps its own RGB; only alpha is replaced by the tween value.
		if(null != sp_effect) {
			Color col = sp_effect.color;
			col.a = _val;
			sp_effect.color = col;
		}
		
		if(null != sp_effect2) {
			Color col = sp_effect2.color;
			col.a = _val;
			sp_effect2.color = col;
		}
		
		if(null != sp_effect3) {
			Color col = sp_effect3.color;
			col.a = _val;
			sp_effect3.color = col;
		}		
		
		if(null != sp_effect4) {
			Color col = sp_effect4.color;
			col.a = _val;
			sp_effect4.color = col;
		}
	}
	
	/// <summary>
	/// iTweenをポーズ・再開します
	/// </summary>
	/// <param name="_pause">If set to <c>true</c> pause.</param>
	public void PauseEffectAnimation( bool _pause ){
		if( _pause ){
			// This pauses only tweens on this object, which is where Init attached the alpha
			// tween.
			iTween.Pause(gameObject);
		} else{
			iTween.Resume(gameObject);
		}
	}
	
}
