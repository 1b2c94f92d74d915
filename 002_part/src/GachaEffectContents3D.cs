/*
 * Holds public references to the scene objects of a 3D gacha effect, including the following
 * camera and two goal effects; it has no behaviour of its own.
 */
using UnityEngine;

public class GachaEffectContents3D : MonoBehaviour {
	
	public GameObject kicker;
	public GameObject gk;
	public GameObject ball;
	public GameObject shadow;
	public GameObject kickerEffect;
	public GameObject ballEffect_Fire;
	public GameObject panel;		// 当ててね。の時に表示されるやつ
	public GameObject panelDaily;	// 3月1日も3円だよとかの
	public GachaEffectCamera gachaEffectCamera;

	public GameObject normalGoal;		// 普通のゴールのエフェクト
	public GameObject panelGoal;		// 特別なゴールのエフェクト

}
