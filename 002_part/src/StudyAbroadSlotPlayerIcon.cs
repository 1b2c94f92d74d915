/*
 * Adds a player icon prefab under a root object and puts a collider on that root, initialised with
 * a touch target and the name OnClickPlayerIcon.
 */
using UnityEngine;

public class StudyAbroadSlotPlayerIcon : MonoBehaviour
{
	[SerializeField] public GameObject iconPrefab; 
	
	GameObject touchTarget;
	long player_id = -1;
	PLayerIconColliderSimple iconCollider;

	void Awake()
	{
	}

	//	プレイヤアイコンを追加する.
	public GameObject SetPlayerIcon(GameObject target, GameObject root, long id)
	{
		touchTarget = target;
		player_id = id;

		GameObject iconObj =  NGUITools.AddChild(root, this.iconPrefab);
		PlayerIconBase pi = iconObj.GetComponent<PlayerIconBase>();
		pi.Init(player_id, false, false, 0, false, true, false, false, -1, -1, true);
		pi.ShowDeck(true);

		// The collider is added to root rather than to the icon, and each call adds another one.
		iconCollider = root.AddComponent<PLayerIconColliderSimple>();
		iconCollider.Init(player_id, touchTarget, true, "OnClickPlayerIcon", false);

		return iconObj;
	}
	
	
}
