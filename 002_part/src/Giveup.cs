using UnityEngine;

/// <summary>
/// Give-up dialog; both buttons only log their press.
/// </summary>
public class Giveup : SeqBase
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	//*****	各種ボタンのコールバック関数	*****
	// はいボタンのコールバック関数
	void TouchYesButton()
	{
		print("Touch Yes Button");
	}

	// いいえボタンコールバック関数
	void TouchNoButton()
	{
		print("Touch No Button");
	}
}
