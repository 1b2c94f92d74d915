/*
 * Adds NGUI UIButton components to this object. Each component tweens one target and uses
 * col_hover as its hover colour.
 */
using UnityEngine;

public class GachaAddUIButton : MonoBehaviour {
	/// <summary>
	/// Defaults to opaque white.
	/// </summary>
	public Color col_hover = new Color(1.0f, 1.0f, 1.0f, 1.0f);		//マウスカーソル重なったときのボタンの色

	//UIButton追加関数(単一オブジェクト)
	public void Add(GameObject _tween_target) {
		// Each call adds a new UIButton, so calling again stacks more components on the same
		// object.
		if(null != _tween_target) {			//ターゲットが無ければ追加しない
			//アタッチ対象オブジェクトに追加する
			UIButton comp = gameObject.AddComponent<UIButton>();
			//ボタン追加
			comp.tweenTarget = _tween_target;
			comp.hover = col_hover;
		}
	}

	//UIButton追加関数(配列オブジェクト)
	public void Add(GameObject[] _tween_target) {
		if(null != _tween_target) {			//ターゲットが無ければ追加しない
			// One UIButton is added per non-null element. Null elements are skipped and do not
			// stop the loop.
			foreach(GameObject desc in _tween_target) {
				if(null != desc) {			//ターゲットが無ければ追加しない
					//アタッチ対象オブジェクトに追加する
					UIButton comp = gameObject.AddComponent<UIButton>();
					//ボタン追加
					comp.tweenTarget = desc;
					comp.hover = col_hover;
				}
			}
		}
	}

	//UIButton追加関数(単一オブジェクト)
	public void Add(UISprite _tween_target) {
		// The UISprite overloads tween the sprite's GameObject.
		if(null != _tween_target) {			//ターゲットが無ければ追加しない
			//アタッチ対象オブジェクトに追加する
			UIButton comp = gameObject.AddComponent<UIButton>();
			//ボタン追加
			comp.tweenTarget = _tween_target.gameObject;
			comp.hover = col_hover;
		}
	}

	//UIButton追加関数(配列オブジェクト)
	public void Add(UISprite[] _tween_target) {
		if(null != _tween_target) {			//ターゲットが無ければ追加しない
			foreach(UISprite desc in _tween_target) {
				if(null != desc) {			//ターゲットが無ければ追加しない
					//アタッチ対象オブジェクトに追加する
					UIButton comp = gameObject.AddComponent<UIButton>();
					//ボタン追加
					comp.tweenTarget = desc.gameObject;
					comp.hover = col_hover;
				}
			}
		}
	}
}
