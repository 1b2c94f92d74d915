/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class seq_base : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
