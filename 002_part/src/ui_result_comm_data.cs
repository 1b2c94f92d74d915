/*
 * Four number displays read the coin and experience results from LdbGame at Start. A negative plus
 * result is taken off the base, and the plus display shows its magnitude. A base of 100 with plus
 * -20 shows 80 and 20; with plus 30 it shows 100 and 30.
 */
using UnityEngine;

public class DisplayCoin : DisplayNumber
{
	private void Start()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

		int point = game.win_money_base_result;
		if ( game.win_money_plus_result < 0 )
		{
			point += game.win_money_plus_result;
		}

		SetNumber( point );
	}
}

public class DisplayCoinPlus : DisplayNumber
{
	private void Start()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

		int point = (int)Mathf.Abs( game.win_money_plus_result );

		SetNumber( point );
	}
}

public class DisplayExp : DisplayNumber
{
	private void Start()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

		int point = game.win_exp_base_result;
		if ( game.win_exp_plus_result < 0 )
		{
			point += game.win_exp_plus_result;
		}

		SetNumber( point );
	}
}

public class DisplayExpPlus : DisplayNumber
{
	private void Start()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

		int point = (int)Mathf.Abs( game.win_exp_plus_result );

		SetNumber( point );
	}
}
