using UnityEngine;

public class FirstScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Loads the "main" scene as soon as this scene starts, so this scene only acts as an entry
		// point.
		Application.LoadLevel("main");
	}
}
