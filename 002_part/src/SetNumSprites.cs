/*
 * Shows an integer as digit sprites, with each sprite taking from sprite_names the name for one
 * decimal digit.
 */
using UnityEngine;
using System;

public class SetNumSprites : MonoBehaviour
{
	public string[]     sprite_names;
	public UISprite[]   sprites;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public  void    SetNum( int num )
	{
		for( int i=0;i<sprites.Length;i++ )
		{
			// Sprite i shows the 10^i place, so 1234 on three sprites shows 2, 3 and 4 and drops
			// the 1.
			int   digit = UICommon.GetDigitNum( num , Convert.ToInt32( Math.Pow( 10 , i ) ) );
			
			sprites[i].spriteName = sprite_names[digit];
			sprites[i].MakePixelPerfect();
		}
	}

}
