/*
 * Placeholder component whose Start, Update and TouchBackButton do nothing.
 */
using UnityEngine;

public class ui_temp : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void TouchBackButton()
	{
	}
}
