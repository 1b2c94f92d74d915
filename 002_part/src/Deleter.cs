using UnityEngine;

public class Deleter : MonoBehaviour
{
	private float delta;
	public float deleteTime = 1.0f;
	
	// Use this for initialization
	private void Start ()
	{
		delta = 0.0f;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		delta += Time.deltaTime;
		
		if(delta >= deleteTime) {
			Destroy(gameObject);
		}
	}
}
