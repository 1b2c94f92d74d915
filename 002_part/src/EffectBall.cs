/*
 * Shows a one-shot sprite effect. It stays hidden at its starting local position until StartAction
 * turns on the sprite and its position and color tweens. EndAction hides it and puts it back.
 */
using UnityEngine;

public class EffectBall : MonoBehaviour
{
	UISprite sprite;
	TweenPosition twposition;
	TweenColor twcolor;
	Vector3 initialposition;

	void Awake()
	{
		sprite=this.gameObject.GetComponent<UISprite>();
		twposition=this.gameObject.GetComponent<TweenPosition>();
		twcolor=this.gameObject.GetComponent<TweenColor>();
		initialposition=transform.localPosition;
		Reset();
		// Registers this object by message with the object named RetryGoldenball, which later
		// sends it StartAction.
		GameObject.Find("RetryGoldenball").SendMessage("SetEffectBall",this.gameObject);
	}
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void StartAction()
	{
		sprite.enabled=true;
		twposition.enabled=true;
		twcolor.enabled=true;
	}
	
	void EndAction()
	{
		Reset();
	}
	
	void Reset()
	{
		sprite.enabled=false;
		twposition.enabled=false;
		twcolor.enabled=false;
		transform.localPosition=initialposition;
	}
}
