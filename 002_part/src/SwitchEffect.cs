/*
 * Registers its GameObject with the SwitchEffectManager singleton at Start, handing over the in
 * and out move directions and duration used to animate it.
 */
using UnityEngine;


[AddComponentMenu("sktk/SwitchEffect")]
public class SwitchEffect : MonoBehaviour {

	//アニメーションの移動方向(in)
	public SwitchEffectManager.MoveMode in_mode;

	//アニメーションの移動方向(out)
	public SwitchEffectManager.MoveMode out_mode = SwitchEffectManager.MoveMode.Right;

	//アニメーション時間
	public float time = 0.3f;


	// Use this for initialization
	void Start () {
		// With no manager present, the object is never registered and takes no part in
		// transitions.
		if ( SwitchEffectManager.Instance != null )
		{
			//トランジション対象として登録
			SwitchEffectManager.Instance.AddGameObject( gameObject , in_mode , out_mode , time ); 
		}
	}
}
