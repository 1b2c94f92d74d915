/*
 * A component whose Start, Update and Init all have empty bodies.
 */
using UnityEngine;

public class UI_PG_GameCountEffectManager : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	public void Init()
	{
	}

}
