/*
 * Forwards a SetSprite message and its param on to the assigned spriteObject.
 */
using UnityEngine;

public class RewardSpriteParent : MonoBehaviour
{
	
	public GameObject spriteObject;
	

	
	// 孫GameObjectにメッセージを送るための関数 : ガチャチケットアイテムのスプライト情報を書き換えるメッセージを送り、ガチャチケットアイテムの見た目を変える
	private void SetSprite(int param)
	{
		spriteObject.SendMessage("SetSprite", param);
	}

	
}
