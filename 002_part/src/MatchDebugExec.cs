/*
 * Loads, instantiates and initializes the MainGame prefab from Resources at startup.
 */
using UnityEngine;

public class MatchDebugExec : MonoBehaviour
{
	public MainGame mainGame;

	void Start()
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/MainGame") as GameObject);
		mainGame = go.GetComponent<MainGame>();
		mainGame.Initialize();

	}

	void Update()
	{
		
	}
}
