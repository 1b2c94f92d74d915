using UnityEngine;

public class Parent : MonoBehaviour {
	/// <summary>
	/// Inspector values replace these defaults on serialized instances.
	/// </summary>
	public float shardcollisiontime = 3f;
	public float sharddestroytime = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
