using UnityEngine;

/// <summary>
/// 幻星出しコンティニュー確認ポップアップ
/// Retryシーンに配置する
/// </summary>
public class RetryGoldenball : SeqBase
{

	private GameObject effectBall;
	private int goldenBall;

	void Awake()
	{

	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	
	void SetEffectBall(GameObject effectBall)
	{
		this.effectBall=effectBall;	
	}

	/// <summary>
	/// Noボタンタッチ
	/// </summary>
	void TouchNoButton()
	{
		print("Touch No Button!");	
	}
	/// <summary>
	/// Yesボタンタッチ
	/// </summary>
	void TouchYesButton()
	{
		print("Touch Yes Button!");	
		if (goldenBall>0){
			// The count never drops below zero; the ball effect still plays when it is already
			// zero.
			goldenBall--;
		}
		// effectBall is null until EffectBall registers itself through SetEffectBall.
		effectBall.SendMessage("StartAction");
	}
}
