/*
 * Footer gacha button that shows and blinks a fever sprite while the daily gacha is in fever time,
 * once the gacha network command has finished.
 */
using UnityEngine;

public class GachaButton : FooterButton
{
	[SerializeField]	private	bool	nwcmd_finish	= false;
	[SerializeField]	private	bool	isfever	= false;
						private	bool	prev_isfever	= false;
	public	UISprite	feverSprite;

	protected override void Grayout()
	{
		base.Grayout();
		this.gameObject.SendMessage("HideBadge");
	}

	private void	Update()
	{
		NwCmdGacha	ng	= NetworkManager.Instance.GetCmd<NwCmdGacha>();
		nwcmd_finish	= ng.IsFinished();

		// Until then prev_isfever is not updated, so edges are only detected after the command
		// finishes.
		if (nwcmd_finish == false)
			return;
		LdbGacha	lg	= LDBManager.Instance.GetTable<LdbGacha>();
		isfever	= lg.DailyGacha.IsFeverTime();

		if (prev_isfever == false && isfever == true)
		{
			feverSprite.gameObject.SetActive(true);
		}
		if (prev_isfever == true && isfever == false)
		{
			feverSprite.gameObject.SetActive(false);
		}
		
		if (isfever == true)
		{
			float	time	= Time.realtimeSinceStartup;

			// One second on, one second off: at 5.3s the remainder 1.3 shows white, and at 6.4s
			// the remainder 0.4 hides it.
			time	= time % 2;
			if (time >= 1.0f)
				feverSprite.color	= Color.white;
			else
				feverSprite.color	= Color.clear;
		}




		prev_isfever = isfever;
	}
}
