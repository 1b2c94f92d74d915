/*
 * Instantiates the icon prefab under the given root and sets up its click collider before
 * returning it.
 */
using UnityEngine;

public class PlanIconManager : MonoBehaviour
{
	public GameObject iconPrefab;

	private void Awake()
	{
	}

	public GameObject CreateIcon(GameObject root)
	{
		//プレイヤーアイコンを作成して返す
		GameObject instance = NGUITools.AddChild( root, iconPrefab );
		instance.GetComponent<PlanPlayerIcon>().AddCollider(root, "");

		return instance;
	}
}
