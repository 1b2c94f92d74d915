/*
 * Shows a level by reinitialising the number display and then setting the value.
 */
using UnityEngine;

//レベル表示スクリプト

public class DisplayLevel : DisplayNumber 
{
	public	void	SetLevel(int level)
	{
		Init();
		SetNumber(level);
	}
}
