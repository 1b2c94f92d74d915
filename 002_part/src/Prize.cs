/*
 * On Awake, puts this object and every descendant, inactive ones too, on this object's layer.
 */
using UnityEngine;

/// <summary>
/// 報酬表示の基底. Awake で子(後から作った3Dモデルも含む)をこのオブジェクトのレイヤーにそろえ、報酬カメラに映るようにする
/// </summary>
public class Prize : MonoBehaviour
{
	protected void Awake()
	{
		foreach (Transform child in GetComponentsInChildren<Transform>(true)) {
			child.gameObject.layer = gameObject.layer;
		}
	}
}
