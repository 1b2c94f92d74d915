using UnityEngine;

public class Prize2WinInformation : PopupPrizeInformation
{
	// Use this for initialization
	void Start()
	{
		// The win count is set before ShowItemInformation, which may add 3 to it.
		this.winTimes = 2;
		this.ShowItemInformation();
	}
}
