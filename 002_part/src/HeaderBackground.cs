using UnityEngine;

/// <summary>
/// ヘッダー背景
/// </summary>
public class HeaderBackground : MonoBehaviour
{
	public const int height = 30;

	void Awake () {	
		// Scale is fixed at 640 by 30 in Awake; the y matches the height constant.
		transform.localScale = new Vector3(640.0f, 30.0f, 0.0f);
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
