using UnityEngine;

public class Prize1WinInformation : PopupPrizeInformation
{
	// Use this for initialization
	void Start()
	{
		// The win count is set before ShowItemInformation, which may add 3 to it.
		this.winTimes = 1;
		this.ShowItemInformation();
	}
}
