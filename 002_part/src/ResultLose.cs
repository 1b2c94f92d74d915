using UnityEngine;

/// <summary>
/// Placeholder sequence for the lose result screen.
/// </summary>
public class ResultLose : SeqBase
{
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
