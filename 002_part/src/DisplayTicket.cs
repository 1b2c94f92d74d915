using UnityEngine;

/// <summary>
/// Retry右下のチケット数表示
/// DisplayNumberを継承しているので、詳しくは DisplayNumber.cs 参照
/// </summary>
public class DisplayTicket : DisplayNumber
{	
	
	// Use this for initialization
	void Start ()
	{
		// A fixed count shown at start; nothing here reads a real ticket total.
		SetNumber(982);
	}
	
}
