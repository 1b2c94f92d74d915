/*
 * Shared UI enums and a member struct, plus GetDigitNum, which pulls one decimal digit out of a
 * number.
 */
using UnityEngine;

public class UICommon
{
    public enum E_OPERATION
    {
        FAST,
        SLOW,
        LEFT,
        RIGHT,
        RESET,
        PRESS,
        SHOOT,
        GAME_PAUSE,
        GAME_RESUME,
        STOCK_RESUME,
        MAX,
    }
    public enum E_POSITION
    {
        GK,
        DF,
        MF,
        FW,
        MAX,
    }
    public enum E_RARITY
    {
        NORMAL,
        SPECIAL,
        UR,
        MAX,
    }
    public enum E_EMBLEM
    {
        TEAM_A=0,
        TEAM_B=1,
        MAX=2,
    }
    public enum E_SCENE_TO
    {
        RETRY_GAME,
        RESULT,
        MAX,
    }
    public struct S_MEMBER
    {
        public string name;
        public E_POSITION position;
        public int playerId;
    }


	/// <summary>
	/// digit is a power of ten that picks the place. Both copies are divided by 10 until tmp_digit
	/// reaches 0, and then the rest is taken modulo 10. Example: num 345 with digit 10 gives
	/// tmp_num 34 and tmp_integer 3, which becomes 30, so the result is 4. The result is a digit
	/// only for non-negative num.
	/// </summary>
	public	static	int	GetDigitNum( int num , int digit )
	{
		int tmp_digit   = digit;
		int tmp_integer = num;
		int tmp_num     = num;
		
		while( true )
		{
			tmp_digit   = tmp_digit   / 10;
			tmp_integer = tmp_integer / 10;
			
			if ( tmp_digit    == 0 )
			{
				tmp_integer *= 10;
				
				tmp_num     -= tmp_integer;
				
				return  tmp_num;
			}
			else
			{
				tmp_num = tmp_num / 10;
			}
		}
	}
}
