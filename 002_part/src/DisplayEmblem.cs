/*
 * Shows one emblem child built by LoadABEmblem. SetEmblemId ignores a repeated id, destroys the
 * current emblem on -1, and otherwise replaces the emblem with a new one scaled to size.
 */
using UnityEngine;

public class DisplayEmblem : MonoBehaviour {
	[SerializeField]
	public Vector3 size = new Vector3(125,125,1);

	private GameObject emblem;
	private int emblemId = -1; 

	public void SetEmblemId(int id)
	{
		if(this.emblemId == id)
			return;
		if(id == -1)
		{
			Destroy(emblem);
			emblemId = id;
			return;
		}

		if(emblem != null)
		Destroy(emblem);

		Vector3 sizeW = size;

		emblem = LoadABEmblem.Instance.CreateEmblem(id, Vector3.zero, sizeW);
		emblemId = id;
		emblem.transform.parent = this.gameObject.transform;
		emblem.transform.localPosition = new Vector3(-2, 0, 0);
		emblem.transform.localScale = size;
	}


}
