/*
 * A frame slot for one player icon. It hides fukidashi at Start when assigned, and looks for an
 * IKB_IconPlayer on itself or its active children to report emptiness.
 */
using UnityEngine;

public class IKB_IconFrame : MonoBehaviour
{
	public UISprite spriteFrame;
	public IKB_Fukidashi fukidashi;

	void Start()
	{
		if (fukidashi)
		{
			fukidashi.Hide();
		}
	}

	public void ShowFukidashi()
	{
	}

	public void HideFukidashi()
	{
	}

	// アイコンがセットされているかどうか
	public bool IsEmpty()
	{
		IKB_IconPlayer player = GetComponentInChildren<IKB_IconPlayer>();

		return player == null;
	}

	// プレイヤーを取得する
	public IKB_IconPlayer GetPlayer()
	{
		IKB_IconPlayer player = GetComponentInChildren<IKB_IconPlayer>();

		return player;
	}
}
