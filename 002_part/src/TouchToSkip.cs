using UnityEngine;

/// <summary>
/// タッチしてスキップするやつ
/// 左上に寄せて使う
/// </summary>
public class TouchToSkip : MonoBehaviour
{
	float height;

	void Awake () {
		// Needs a child named BackGround; its y scale is taken as the height.
		height = gameObject.transform.Find("BackGround").transform.localScale.y;
		// Moving down by half the height puts the top edge at the parent's origin, e.g. height 40
		// gives y -20.
		transform.localPosition = new Vector3(0.0f, -height / 2.0f, 0.0f);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
