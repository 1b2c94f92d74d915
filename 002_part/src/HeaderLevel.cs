/*
 * Lays out the level label and number by digit count, hides both for a negative level, and nudges
 * positions where a digit is 1.
 */
using UnityEngine;

public class HeaderLevel : MonoBehaviour
{
	GameObject Lv;
	GameObject number;

    // Use this for initialization
	void	Awake()
	{
		Lv     = transform.Find( "Lv" ).gameObject;
		number = transform.Find( "LevelNumber" ).gameObject;
	}
	void	SetNumber	( int num )
	{
		if(num<0)
		{
			Lv.SetActive(false);
			number.SetActive(false);
			return;
		}
		Lv.SetActive(true);
		number.SetActive(true);

		// Resetting to zero first keeps the +5 nudge below from piling up on repeated calls.
		transform.localPosition = Vector3.zero;
		number.SendMessage("SetNumber",num);
	    const int FIRST_DIGITS = 10;
        const int SECOND_DIGITS = 100;

        if (num >= SECOND_DIGITS)
		{
			SetPositionForThreeDigit();
		}
		else if(num >= FIRST_DIGITS)
		{
			SetPositionForTwoDigit();
		}
		else
		{
			SetPositionForOneDigit();
		}

	    const int LEVEL_ONE_IN_DIGIT = 1;

		// A last digit of 1 shifts the whole unit 5 right, and a tens value of 1 shifts Lv 5
		// right, so 11 gets both shifts and 21 only the first.
		if(num%FIRST_DIGITS==LEVEL_ONE_IN_DIGIT) transform.localPosition +=  new Vector3(5,0,0);	//1桁目
	    
        if(num/FIRST_DIGITS==LEVEL_ONE_IN_DIGIT) Lv.transform.localPosition += new Vector3(5,0,0);	//2桁目
    }
	void	SetPositionForThreeDigit()
	{
		Lv.transform.localPosition     = new Vector3(-42, -57, 0);
		number.transform.localPosition = new Vector3( 44, -35, 0);
	}
	void	SetPositionForTwoDigit()
	{
		Lv.transform.localPosition     = new Vector3(-31, -57, 0);
		number.transform.localPosition = new Vector3( 33, -35, 0);
	}
	void	SetPositionForOneDigit()
	{
		Lv.transform.localPosition     = new Vector3(-23, -57, 0);
		number.transform.localPosition = new Vector3( 23, -35, 0);
	}

}
