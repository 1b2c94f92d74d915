/*
 * Drives a screen for drawing from two paid gacha entries: a single draw and a multi-draw, each
 * payable with golden balls or tickets. Start caches both entries, picks whether the ticket or
 * golden-ball button is shown for each, and fills the close-date labels, prize list and optional
 * banners. A click handler works out the price, checks the player's balance and squad room, and
 * opens a confirm or shortage dialog. Confirming starts the draw through LdbGacha with a finish
 * callback. That callback either plays the effect and moves to the next sequence, or shows an
 * error and unlocks input. enable_gacha_button and the collider mask are shared locks: they are
 * set when a draw starts and cleared only on the error paths.
 */
using System;
using UnityEngine;

// Token: 0x0200090F RID: 2319
public class GachaRare : MonoBehaviour
{
	// Token: 0x06003805 RID: 14341 RVA: 0x001355C8 File Offset: 0x001337C8
	private void Start()
	{
		// Both entries are fetched once here and kept for the rest of the screen's life; every
		// click handler and EnableGachaEffectiveButton read these cached copies, not the table.
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		this.gacha_data_1 = table.GetGachaById(Convert.ToInt32(LdbGacha.GachaId.Payment_1));
		this.gacha_data_11 = table.GetGachaById(Convert.ToInt32(LdbGacha.GachaId.Payment_11));
		// Must run after both lookups above, since it reads fee fields from gacha_data_1 and
		// gacha_data_11.
		this.EnableGachaEffectiveButton();
		string text = this.gacha_data_1.close_time;
		// close_time is expected to hold a space: the part before the first space goes to the date
		// label and the part after it to the time label. A value without a space leaves array with
		// one element, so array[1] would throw.
		string[] array = text.Split(new char[]
		{
			' '
		});
		if (null != this.labelCloseDate)
		{
			this.labelCloseDate.text = array[0];
		}
		if (null != this.labelCloseTime)
		{
			this.labelCloseTime.text = array[1];
		}
		// The prize list is only initialised when the entry has a player id list; otherwise the
		// manager is left untouched.
		if (null != this.prize_players_man && this.gacha_data_1.g_player_id != null)
		{
			this.prize_players_man.Init(this.gacha_data_1.g_player_id);
		}
		int num = this.gacha_data_1.banner_id_a;
		int num2 = this.gacha_data_1.banner_id_b;
		int num3 = this.gacha_data_1.banner_id_c;
		int num4 = this.gacha_data_1.banner_id_d;
		// The debug flag replaces the entry's banner ids with fixed values; B gets -1, so banner B
		// stays hidden in that mode.
		if (GachaTop.DEBUG_DISP_EVENT_BANNER)
		{
			num = 1000;
			num2 = -1;
			num3 = 1001;
			num4 = 1002;
		}
		// A banner is shown only when its object is assigned and its id is zero or more; a
		// negative id means no banner. Banner A replaces the normal background.
		if (null != this.go_additional_banner_A && 0 <= num)
		{
			this.go_additional_banner_A.SetActive(true);
			BannerManager.Instance.StartDownload(new int[]
			{
				num
			});
			// Banner A is drawn 0.1 units toward the camera, while B, C and D sit at zero offset.
			BannerManager.Instance.CreateBannerSprite(num, this.go_additional_banner_A, new Vector3(0f, 0f, -0.1f), Vector3.zero);
			if (null != this.go_normal_bg)
			{
				this.go_normal_bg.SetActive(false);
			}
		}
		// Banners B, C and D all hide the same go_normal_text object, so any one of them with a
		// valid id is enough to remove the normal text.
		if (null != this.go_additional_banner_B && 0 <= num2)
		{
			this.go_additional_banner_B.SetActive(true);
			BannerManager.Instance.StartDownload(new int[]
			{
				num2
			});
			BannerManager.Instance.CreateBannerSprite(num2, this.go_additional_banner_B, Vector3.zero, Vector3.zero);
			if (null != this.go_normal_text)
			{
				this.go_normal_text.SetActive(false);
			}
		}
		if (null != this.go_additional_banner_C && 0 <= num3)
		{
			this.go_additional_banner_C.SetActive(true);
			BannerManager.Instance.StartDownload(new int[]
			{
				num3
			});
			BannerManager.Instance.CreateBannerSprite(num3, this.go_additional_banner_C, Vector3.zero, Vector3.zero);
			if (null != this.go_normal_text)
			{
				this.go_normal_text.SetActive(false);
			}
		}
		if (null != this.go_additional_banner_D && 0 <= num4)
		{
			this.go_additional_banner_D.SetActive(true);
			BannerManager.Instance.StartDownload(new int[]
			{
				num4
			});
			BannerManager.Instance.CreateBannerSprite(num4, this.go_additional_banner_D, Vector3.zero, Vector3.zero);
			if (null != this.go_normal_text)
			{
				this.go_normal_text.SetActive(false);
			}
		}
	}

	// Token: 0x06003806 RID: 14342 RVA: 0x000A6F04 File Offset: 0x000A5104
	private void Update()
	{
	}

	// Token: 0x06003807 RID: 14343 RVA: 0x001358C4 File Offset: 0x00133AC4
	private void EnableGachaEffectiveButton()
	{
		int num = 0;
		int gachaTicketNum = 0;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		// Only normal tickets are counted. The golden-ball count read just below plays no part in
		// the button choice.
		gachaTicketNum = table.GetGachaTicketNum(LdbGacha.TICKET_NORMAL);
		num = table.Golden_ball;
		bool flag = false;
		// Either fee slot counts: if slot 1 or slot 2 is a ticket fee the player can afford, the
		// ticket button wins.
		if (this.gacha_data_1.fee_type == LdbGacha.GachaType.SpecialTicket && this.gacha_data_1.fee_param <= gachaTicketNum)
		{
			flag = true;
		}
		if (this.gacha_data_1.fee_type_2 == LdbGacha.GachaType.SpecialTicket && this.gacha_data_1.fee_param_2 <= gachaTicketNum)
		{
			flag = true;
		}
		// The ticket and golden-ball buttons of each pair are shown exclusively, so exactly one of
		// them is active afterwards.
		if (flag)
		{
			this.button1Tk.SetActive(true);
			this.button1Gb.SetActive(false);
		}
		else
		{
			this.button1Tk.SetActive(false);
			this.button1Gb.SetActive(true);
		}
		// The flag is reset so the multi-draw decision does not inherit the single-draw result.
		flag = false;
		if (this.gacha_data_11.fee_type == LdbGacha.GachaType.SpecialTicket && this.gacha_data_11.fee_param <= gachaTicketNum)
		{
			flag = true;
		}
		if (this.gacha_data_11.fee_type_2 == LdbGacha.GachaType.SpecialTicket && this.gacha_data_11.fee_param_2 <= gachaTicketNum)
		{
			flag = true;
		}
		if (flag)
		{
			this.button10Tk.SetActive(true);
			this.button10Gb.SetActive(false);
		}
		else
		{
			this.button10Tk.SetActive(false);
			this.button10Gb.SetActive(true);
		}
	}

	// Token: 0x06003808 RID: 14344 RVA: 0x001359FC File Offset: 0x00133BFC
	private void OnGachaRare1Click()
	{
		// Set false while a draw is running, so repeated taps during the request are ignored.
		if (!this.enable_gacha_button)
		{
			return;
		}
		this.debug_str_1 = "GBガチャ\u30001回";
		int num = 0;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		num = table.Golden_ball;
		// The fallback price 5 is used only when neither fee slot is a golden-ball fee the player
		// can already afford. For example, with a fee of 3 and 2 balls held, both checks fail,
		// num2 stays 5 and the shortage dialog shows 5 - 2 = 3.
		int num2 = 5;
		if (this.gacha_data_1.fee_type_2 == LdbGacha.GachaType.GoldenBall && this.gacha_data_1.fee_param_2 <= num)
		{
			num2 = this.gacha_data_1.fee_param_2;
			this.debug_str_2 = "タイプ：gacha_data_1.fee_type_2 = " + this.gacha_data_1.fee_type_2;
			this.debug_str_3 = "必要数：gacha_data_1.fee_param_2 = " + this.gacha_data_1.fee_param_2;
		}
		// Slot 1 is checked after slot 2, so when both are affordable golden-ball fees, slot 1's
		// price is the one used.
		if (this.gacha_data_1.fee_type == LdbGacha.GachaType.GoldenBall && this.gacha_data_1.fee_param <= num)
		{
			num2 = this.gacha_data_1.fee_param;
			this.debug_str_2 = "タイプ：gacha_data_1.fee_type = " + this.gacha_data_1.fee_type;
			this.debug_str_3 = "必要数：gacha_data_1.fee_param = " + this.gacha_data_1.fee_param;
		}
		this.debug_str_4 = "所持数：LdbUser.Golden_ball = " + num;
		// The player-capacity check runs only after the price is covered, so the shortage dialog
		// takes precedence over the squad-full screen.
		if (num2 <= num)
		{
			if (!this.CheckPlayerMax(1))
			{
				return;
			}
			if (this.gachaDialogPanel)
			{
				if (null != this.root_seq_base)
				{
					// The back sequence is cleared while a dialog is open and is restored to
					// GachaTop.DEFAULT_BACK_SEQ by the cancel branches of the dialog callbacks.
					this.root_seq_base.SetBackSequence(string.Empty);
				}
				// The same dialog id is passed to Show, SetCaptionText and SetContentsText, and
				// these must match so the texts go to the shown box.
				this.gachaDialogPanel.Show(2, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaRare1Dialog));
				this.gachaDialogPanel.SetCaptionText(2, "レアガチャ");
				this.gachaDialogPanel.SetContentsText(2, string.Format("ゴールデンボールで1回ガチャ\n1回ゴールデンボール{0}個\n所持数：{1}個\nレアガチャを回しますか？", num2, num));
			}
		}
		else if (this.gachaDialogPanel)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			this.gachaDialogPanel.Show(4, new GachaDialogBox.OnClickButton(this.OnClickButtonGoldenballShortage));
			this.gachaDialogPanel.SetCaptionText(4, "レアガチャ");
			// The shortfall shown is num2 - num, where num2 may still be the fallback price; the
			// dialog's confirm path leads to the golden-ball shop.
			this.gachaDialogPanel.SetContentsText(4, string.Format("ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}\u3000個不足しています。\n購入しますか？", num2 - num));
		}
	}

	// Token: 0x06003809 RID: 14345 RVA: 0x00135C9C File Offset: 0x00133E9C
	private void OnGachaRare10Click()
	{
		if (!this.enable_gacha_button)
		{
			return;
		}
		this.debug_str_1 = "GBガチャ\u300011回";
		int num = 0;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		num = table.Golden_ball;
		// Same price logic as the single draw, with a fallback of 50.
		int num2 = 50;
		if (this.gacha_data_11.fee_type_2 == LdbGacha.GachaType.GoldenBall && this.gacha_data_11.fee_param_2 <= num)
		{
			num2 = this.gacha_data_11.fee_param_2;
			this.debug_str_2 = "タイプ：gacha_data_11.fee_type_2 = " + this.gacha_data_11.fee_type_2;
			this.debug_str_3 = "必要数：gacha_data_11.fee_param_2 = " + this.gacha_data_11.fee_param_2;
		}
		if (this.gacha_data_11.fee_type == LdbGacha.GachaType.GoldenBall && this.gacha_data_11.fee_param <= num)
		{
			num2 = this.gacha_data_11.fee_param;
			this.debug_str_2 = "タイプ：gacha_data_11.fee_type = " + this.gacha_data_11.fee_type;
			this.debug_str_3 = "必要数：gacha_data_11.fee_param = " + this.gacha_data_11.fee_param;
		}
		this.debug_str_4 = "所持数：LdbUser.Golden_ball = " + num;
		if (num2 <= num)
		{
			// Room for 11 new players is required before the multi-draw dialog opens.
			if (!this.CheckPlayerMax(11))
			{
				return;
			}
			if (this.gachaDialogPanel)
			{
				if (null != this.root_seq_base)
				{
					this.root_seq_base.SetBackSequence(string.Empty);
				}
				this.gachaDialogPanel.Show(3, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaRare10Dialog));
				this.gachaDialogPanel.SetCaptionText(3, "レアガチャ");
				this.gachaDialogPanel.SetContentsText(3, string.Format("ゴールデンボールで11連ガチャ\n11回分ゴールデンボール{0}個\n所持数：{1}個\n11連レアガチャを回しますか？", num2, num));
			}
		}
		else if (this.gachaDialogPanel)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			this.gachaDialogPanel.Show(4, new GachaDialogBox.OnClickButton(this.OnClickButtonGoldenballShortage));
			this.gachaDialogPanel.SetCaptionText(4, "レアガチャ");
			this.gachaDialogPanel.SetContentsText(4, string.Format("ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}\u3000個不足しています。\n購入しますか？", num2 - num));
		}
	}

	// Token: 0x0600380A RID: 14346 RVA: 0x00135F58 File Offset: 0x00134158
	private void OnGachaTicket1Click()
	{
		if (!this.enable_gacha_button)
		{
			return;
		}
		this.debug_str_1 = "チケットガチャ\u30001回";
		int num = 0;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		num = table.GetGachaTicketNum(LdbGacha.TICKET_NORMAL);
		// Ticket price logic mirrors the golden-ball version; the fallback is 1 ticket and only
		// SpecialTicket fees are considered.
		int num2 = 1;
		if (this.gacha_data_1.fee_type_2 == LdbGacha.GachaType.SpecialTicket && this.gacha_data_1.fee_param_2 <= num)
		{
			num2 = this.gacha_data_1.fee_param_2;
			this.debug_str_2 = "タイプ：gacha_data_1.fee_type_2 = " + this.gacha_data_1.fee_type_2;
			this.debug_str_3 = "必要数：gacha_data_1.fee_param_2 = " + this.gacha_data_1.fee_param_2;
		}
		if (this.gacha_data_1.fee_type == LdbGacha.GachaType.SpecialTicket && this.gacha_data_1.fee_param <= num)
		{
			num2 = this.gacha_data_1.fee_param;
			this.debug_str_2 = "タイプ：gacha_data_1.fee_type = " + this.gacha_data_1.fee_type;
			this.debug_str_3 = "必要数：gacha_data_1.fee_param = " + this.gacha_data_1.fee_param;
		}
		this.debug_str_4 = "所持数：LdbUser.GetGachaTicketNum(LdbGacha.TICKET_NORMAL) = " + num;
		if (num2 <= num)
		{
			if (!this.CheckPlayerMax(1))
			{
				return;
			}
			if (this.gachaDialogPanel)
			{
				if (null != this.root_seq_base)
				{
					this.root_seq_base.SetBackSequence(string.Empty);
				}
				this.gachaDialogPanel.Show(2, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaTicket1Dialog));
				this.gachaDialogPanel.SetCaptionText(2, "レアガチャ");
				this.gachaDialogPanel.SetContentsText(2, string.Format("ガチャチケットで1回ガチャ\n1回ガチャチケット{0}枚\n所持数：{1}枚\nレアガチャを回しますか？", num2, num));
			}
		}
		else if (this.gachaDialogPanel)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			// The ticket shortage dialog uses id 5 and OnClickButtonTicketShortage, which ignores
			// the button pressed and only closes, so it offers no purchase path.
			this.gachaDialogPanel.Show(5, new GachaDialogBox.OnClickButton(this.OnClickButtonTicketShortage));
			this.gachaDialogPanel.SetCaptionText(5, "レアガチャ");
			this.gachaDialogPanel.SetContentsText(5, string.Format("ガチャチケット不足です！\nガチャチケット所持数が\n{0}\u3000枚不足しています。", num2 - num));
		}
	}

	// Token: 0x0600380B RID: 14347 RVA: 0x001361E8 File Offset: 0x001343E8
	private void OnGachaTicket10Click()
	{
		if (!this.enable_gacha_button)
		{
			return;
		}
		this.debug_str_1 = "チケットガチャ\u300010回";
		int num = 0;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		num = table.GetGachaTicketNum(LdbGacha.TICKET_NORMAL);
		// Fallback of 10 tickets for the multi-draw.
		int num2 = 10;
		if (this.gacha_data_11.fee_type_2 == LdbGacha.GachaType.SpecialTicket && this.gacha_data_11.fee_param_2 <= num)
		{
			num2 = this.gacha_data_11.fee_param_2;
			this.debug_str_2 = "タイプ：gacha_data_11.fee_type_2 = " + this.gacha_data_11.fee_type_2;
			this.debug_str_3 = "必要数：gacha_data_11.fee_param_2 = " + this.gacha_data_11.fee_param_2;
		}
		if (this.gacha_data_11.fee_type == LdbGacha.GachaType.SpecialTicket && this.gacha_data_11.fee_param <= num)
		{
			num2 = this.gacha_data_11.fee_param;
			this.debug_str_2 = "タイプ：gacha_data_11.fee_type = " + this.gacha_data_11.fee_type;
			this.debug_str_3 = "必要数：gacha_data_11.fee_param = " + this.gacha_data_11.fee_param;
		}
		this.debug_str_4 = "所持数：LdbUser.GetGachaTicketNum(LdbGacha.TICKET_NORMAL) = " + num;
		if (num2 <= num)
		{
			// This path asks for room for 10 players, while the golden-ball multi-draw asks for
			// 11.
			if (!this.CheckPlayerMax(10))
			{
				return;
			}
			if (this.gachaDialogPanel)
			{
				if (null != this.root_seq_base)
				{
					this.root_seq_base.SetBackSequence(string.Empty);
				}
				this.gachaDialogPanel.Show(3, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaTicket10Dialog));
				this.gachaDialogPanel.SetCaptionText(3, "レアガチャ");
				this.gachaDialogPanel.SetContentsText(3, string.Format("ガチャチケットで10連ガチャ\n10回分ガチャチケット{0}枚\n所持数：{1}枚\n10連レアガチャを回しますか？", num2, num));
			}
		}
		else if (this.gachaDialogPanel)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			this.gachaDialogPanel.Show(5, new GachaDialogBox.OnClickButton(this.OnClickButtonTicketShortage));
			this.gachaDialogPanel.SetCaptionText(5, "レアガチャ");
			this.gachaDialogPanel.SetContentsText(5, string.Format("ガチャチケット不足です！\nガチャチケット所持数が\n{0}\u3000枚不足しています。", num2 - num));
		}
	}

	// Token: 0x0600380C RID: 14348 RVA: 0x0013646C File Offset: 0x0013466C
	private bool CheckPlayerMax(int _increase_player_count)
	{
		bool result = true;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		int player_max = table.Player_max;
		LdbMyPlayer table2 = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int num = table2.Players.Length;
		// Fails when the current count plus the new players would exceed the cap. Example: a cap
		// of 100 with 95 owned passes for 1 (96) but fails for 11 (106).
		if (num + _increase_player_count > player_max)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			// The lack-of-space screen is parented to root_seq_base when it is assigned, otherwise
			// to this object, at z -15.
			GameObject gameObject = LackPlayerStockSeqManager.CreateMe((!(null != this.root_seq_base)) ? base.gameObject : this.root_seq_base.gameObject, _increase_player_count, -15f, true);
			LackPlayerStockSeqManager component = (!(null != gameObject)) ? null : gameObject.GetComponent<LackPlayerStockSeqManager>();
			if (null != component)
			{
				// When that screen closes it sends OnFinishLPSSM to this object, which restores
				// the back sequence cleared just above.
				component.SetMessageReceiver(base.gameObject, "OnFinishLPSSM");
			}
			// Callers return on false, so no dialog is shown.
			result = false;
		}
		return result;
	}

	// Token: 0x0600380D RID: 14349 RVA: 0x00136560 File Offset: 0x00134760
	private void OnFinishLPSSM()
	{
		// Counterpart of the SetBackSequence(string.Empty) in CheckPlayerMax.
		if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
	}

	// Token: 0x0600380E RID: 14350 RVA: 0x00136591 File Offset: 0x00134791
	private void OnClickButtonGachaRare1Dialog(int buttonId)
	{
		// Button id 0 confirms. The back sequence stays cleared on this path because the draw is
		// about to start; any other id cancels and restores it.
		if (0 == buttonId)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			this.DoGachaRare1();
		}
		else if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		// The dialog is dismissed whichever button was pressed.
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x0600380F RID: 14351 RVA: 0x001365CF File Offset: 0x001347CF
	private void OnClickButtonGachaRare10Dialog(int buttonId)
	{
		if (0 == buttonId)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			this.DoGachaRare10();
		}
		else if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x06003810 RID: 14352 RVA: 0x0013660D File Offset: 0x0013480D
	private void OnClickButtonGoldenballShortage(int buttonId)
	{
		// On confirm, the screen switches to the golden-ball shop sequence and the back sequence
		// is not restored here; on cancel it is.
		if (0 == buttonId)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.ChangeSequence("ui_shop_GB");
			}
		}
		else if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x06003811 RID: 14353 RVA: 0x0013664B File Offset: 0x0013484B
	private void OnClickButtonGachaTicket1Dialog(int buttonId)
	{
		if (0 == buttonId)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			// The single ticket draw goes through the same DoGachaRare1 as the golden-ball draw,
			// using the Payment_1 entry.
			this.DoGachaRare1();
		}
		else if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x06003812 RID: 14354 RVA: 0x00136689 File Offset: 0x00134889
	private void OnClickButtonGachaTicket10Dialog(int buttonId)
	{
		if (0 == buttonId)
		{
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetBackSequence(string.Empty);
			}
			// The ticket multi-draw also uses DoGachaRare10, the Payment_11 entry.
			this.DoGachaRare10();
		}
		else if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x06003813 RID: 14355 RVA: 0x001366C7 File Offset: 0x001348C7
	private void OnClickButtonTicketShortage(int buttonId)
	{
		// Any button only restores the back sequence and closes the dialog.
		if (null != this.root_seq_base)
		{
			this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		this.gachaDialogPanel.Dismiss();
	}

	// Token: 0x06003814 RID: 14356 RVA: 0x001366F4 File Offset: 0x001348F4
	private void DoGachaRare1()
	{
		MonoBehaviour.print("DoGachaRare1");
		// Locks the click handlers until a finish callback or the error popup unlocks them; the
		// success path leaves them locked while the screen changes sequence.
		this.enable_gacha_button = false;
		if (null != this.root_seq_base)
		{
			// Masks colliders for the duration of the request; cleared in the same places
			// enable_gacha_button is set back to true.
			this.root_seq_base.SetColliderMask(true);
		}
		int gachaId = Convert.ToInt32(LdbGacha.GachaId.Payment_1);
		int repeat_times = 1;
		int lottery_type = 0;
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		// The callback is assigned with = before StartGacha, so it replaces any earlier handler
		// and is in place before the request can finish.
		table.onGachaFinish = new LdbGacha.OnGachaFinish(this.OnGachaFinishRare1);
		table.StartGacha(gachaId, repeat_times, lottery_type);
	}

	// Token: 0x06003815 RID: 14357 RVA: 0x001367B0 File Offset: 0x001349B0
	private void DoGachaRare10()
	{
		this.enable_gacha_button = false;
		if (null != this.root_seq_base)
		{
			this.root_seq_base.SetColliderMask(true);
		}
		int gachaId = Convert.ToInt32(LdbGacha.GachaId.Payment_11);
		// The draw count passed is 10 for the Payment_11 entry.
		int repeat_times = 10;
		int lottery_type = 0;
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		table.onGachaFinish = new LdbGacha.OnGachaFinish(this.OnGachaFinishRare10);
		table.StartGacha(gachaId, repeat_times, lottery_type);
	}

	// Token: 0x06003816 RID: 14358 RVA: 0x00136868 File Offset: 0x00134A68
	private void OnGachaFinishRare1(bool _is_error)
	{
		// _is_error false means the request succeeded; the result ids are then read from the
		// table's GachaResult.
		if (!_is_error)
		{
			LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
			long[] gachaResult = table.GachaResult;
			// Results arrive as managed ids and are converted to master ids before they are
			// validated.
			int[] array = GachaTop.ConvertManageIdToMasterId(gachaResult);
			bool flag = false;
			foreach (int num in array)
			{
				// Any id of zero or less rejects the whole result set. An empty result passes this
				// check and goes on to the effect.
				if (0 >= num)
				{
					flag = true;
					Debug.LogWarning("Gacha : get player id is illegal!");
					break;
				}
			}
			if (!flag)
			{
				this.ShowGachaEffect(array, GachaEffect.GachaMode.Rare1);
			}
			else
			{
				// Because the buttons stay locked on this path, the popup's close message
				// OnCloseErrorPopup_01 is what unlocks them.
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0f, 0f, -10f), this.root_seq_base);
				if (null != gameObject)
				{
					seq_takeoverID_error_popup component = gameObject.GetComponent<seq_takeoverID_error_popup>();
					if (null != component)
					{
						component.SetTitleText("選手ID不正");
						component.SetCommentText("取得する選手のIDが正しくありません。\n時間をおいて再度お試しください。");
						component.SetMessageReceiver(base.gameObject, "OnCloseErrorPopup_01");
					}
				}
			}
		}
		else
		{
			LdbGacha table2 = LDBManager.Instance.GetTable<LdbGacha>();
			// On a failed request, balances and team info are refreshed before the buttons and
			// colliders are unlocked.
			table2.RenewalGbAndTeamInfo();
			this.enable_gacha_button = true;
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetColliderMask(false);
			}
		}
	}

	// Token: 0x06003817 RID: 14359 RVA: 0x001369B0 File Offset: 0x00134BB0
	private void OnGachaFinishRare10(bool _is_error)
	{
		MonoBehaviour.print("OnGachaFinishRare10");
		// Same flow as OnGachaFinishRare1, differing only in the effect mode passed on success.
		if (!_is_error)
		{
			LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
			long[] gachaResult = table.GachaResult;
			int[] array = GachaTop.ConvertManageIdToMasterId(gachaResult);
			bool flag = false;
			foreach (int num in array)
			{
				if (0 >= num)
				{
					flag = true;
					Debug.LogWarning("Gacha : get player id is illegal!");
					break;
				}
			}
			if (!flag)
			{
				this.ShowGachaEffect(array, GachaEffect.GachaMode.Rare10);
			}
			else
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0f, 0f, -10f), this.root_seq_base);
				if (null != gameObject)
				{
					seq_takeoverID_error_popup component = gameObject.GetComponent<seq_takeoverID_error_popup>();
					if (null != component)
					{
						component.SetTitleText("選手ID不正");
						component.SetCommentText("取得する選手のIDが正しくありません。\n時間をおいて再度お試しください。");
						component.SetMessageReceiver(base.gameObject, "OnCloseErrorPopup_01");
					}
				}
			}
		}
		else
		{
			LdbGacha table2 = LDBManager.Instance.GetTable<LdbGacha>();
			table2.RenewalGbAndTeamInfo();
			this.enable_gacha_button = true;
			if (null != this.root_seq_base)
			{
				this.root_seq_base.SetColliderMask(false);
			}
		}
	}

	// Token: 0x06003818 RID: 14360 RVA: 0x00136AF8 File Offset: 0x00134CF8
	private void OnCloseErrorPopup_01()
	{
		// Undoes the locks set in DoGachaRare1 and DoGachaRare10 after an invalid-id result.
		this.enable_gacha_button = true;
		if (null != this.root_seq_base)
		{
			this.root_seq_base.SetColliderMask(false);
		}
	}

	// Token: 0x06003819 RID: 14361 RVA: 0x00136B28 File Offset: 0x00134D28
	private void ShowGachaEffect(int[] playerIds, GachaEffect.GachaMode gachaMode)
	{
		MonoBehaviour.print("ShowGachaEffect");
		// The effect object is created once from the prefab under centerAnchor and then reused on
		// later calls.
		if (this.gachaEffect == null)
		{
			this.gachaEffect = NGUITools.AddChild(this.centerAnchor, Resources.Load("Prefabs/UI_Parts/Gacha/GachaEffect") as GameObject);
			this.gachaEffect.SetActive(true);
			Vector3 localPosition = this.gachaEffect.transform.localPosition;
			// The effect is pushed to z -10 and its scale forced to 1 on every axis after being
			// added as a child.
			localPosition.z = -10f;
			this.gachaEffect.transform.localPosition = localPosition;
			Vector3 localScale = this.gachaEffect.transform.localScale;
			localScale.x = (localScale.y = (localScale.z = 1f));
			this.gachaEffect.transform.localScale = localScale;
		}
		this.gachaEffect.SetActive(true);
		// The finish handler is subscribed on each call, and Init(true) then starts the effect.
		this.gachaEffect.GetComponent<GachaEffect>().onGachaEffectFinished += this.OnGachaEffectFinish;
		this.gachaEffect.GetComponent<GachaEffect>().Init(true);
		// While the effect plays, every content panel of the root sequence is hidden.
		if (null != this.root_seq_base && this.root_seq_base.go_content_panels != null)
		{
			foreach (GameObject gameObject in this.root_seq_base.go_content_panels)
			{
				gameObject.SetActive(false);
			}
		}
	}

	// Token: 0x0600381A RID: 14362 RVA: 0x00136C78 File Offset: 0x00134E78
	private void OnGachaEffectFinish()
	{
		MonoBehaviour.print("OnGachaEffectFinish");
		// Hides the effect, then refreshes gacha info from the network before leaving.
		this.gachaEffect.SetActive(false);
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		table.NetworkGachaInfo();
		if (null != this.root_seq_base)
		{
			// The tutorial is finished before switching to the next sequence, and only when
			// root_seq_base is assigned.
			this.root_seq_base.FinishTutorial();
			this.root_seq_base.ChangeSequence("ui_kakutoku_senshu_shosai");
		}
	}

	// Token: 0x040045F2 RID: 17906
	public GachaDialogPanel gachaDialogPanel;

	// Token: 0x040045F3 RID: 17907
	public GameObject centerAnchor;

	// Token: 0x040045F4 RID: 17908
	public GameObject gachaRareNumberSprite;

	// Token: 0x040045F5 RID: 17909
	public GameObject go_additional_banner_A;

	// Token: 0x040045F6 RID: 17910
	public GameObject go_normal_bg;

	// Token: 0x040045F7 RID: 17911
	public GameObject go_additional_banner_B;

	// Token: 0x040045F8 RID: 17912
	public GameObject go_additional_banner_C;

	// Token: 0x040045F9 RID: 17913
	public GameObject go_additional_banner_D;

	// Token: 0x040045FA RID: 17914
	public GameObject go_normal_text;

	// Token: 0x040045FB RID: 17915
	public GachaTop root_seq_base;

	// Token: 0x040045FC RID: 17916
	public string numberTexturePrefix = "icon_rarelity_num_";

	// Token: 0x040045FD RID: 17917
	public string numberTextureSuffix = "_S";

	// Token: 0x040045FE RID: 17918
	public int rareityNumber = 1;

	// Token: 0x040045FF RID: 17919
	[HideInInspector]
	public int spriteDepth = 5;

	// Token: 0x04004600 RID: 17920
	[HideInInspector]
	public bool useSpriteZ = true;

	// Token: 0x04004601 RID: 17921
	[HideInInspector]
	public float spriteZ = -1f;

	// Token: 0x04004602 RID: 17922
	private GameObject gachaEffect;

	// Token: 0x04004603 RID: 17923
	public UIDraggablePanel scroll_panel;

	// Token: 0x04004604 RID: 17924
	public UILabel labelCloseDate;

	// Token: 0x04004605 RID: 17925
	public UILabel labelCloseTime;

	// Token: 0x04004606 RID: 17926
	public GachaPlayerManager prize_players_man;

	// Token: 0x04004607 RID: 17927
	private LdbGacha.Gacha gacha_data_1;

	// Token: 0x04004608 RID: 17928
	private LdbGacha.Gacha gacha_data_11;

	// Token: 0x04004609 RID: 17929
	public GameObject button1Gb;

	// Token: 0x0400460A RID: 17930
	public GameObject button10Gb;

	// Token: 0x0400460B RID: 17931
	public GameObject button1Tk;

	// Token: 0x0400460C RID: 17932
	public GameObject button10Tk;

	// Token: 0x0400460D RID: 17933
	private bool enable_gacha_button = true;

	// Token: 0x0400460E RID: 17934
	private string debug_str_1 = string.Empty;

	// Token: 0x0400460F RID: 17935
	private string debug_str_2 = string.Empty;

	// Token: 0x04004610 RID: 17936
	private string debug_str_3 = string.Empty;

	// Token: 0x04004611 RID: 17937
	private string debug_str_4 = string.Empty;
}
