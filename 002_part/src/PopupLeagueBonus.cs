/*
 * Narrates last week's league rewards through the tutorial secretary, one click step per valid
 * reward and then a closing step. ShowBonusGuide resets the shared static rewardCounter and
 * reloads the reward table. It then queues GotABonusItem once for each entry whose reward_type is
 * not -1, and queues Finalize last. Each GotABonusItem step shows the image and message for the
 * entry at rewardCounter, then moves the counter past invalid entries. The queued steps and the
 * counter must therefore stay in step. Finalize ends the tutorial and sends StartAnimation to this
 * object's components.
 */
using System;
using UnityEngine;

/// <summary>
/// リーグボーナスパネルの制御
/// </summary>
public class PopupLeagueBonus : MonoBehaviour
{
	// リーグの種類 ================================
	private const int INVALID = -1;	// 存在しないリーグ
	/// <summary>
	/// Values compared against reward_flag in GotABonusItem. INVALID (-1) is also cast to a
	/// PresentType to mark an unused reward slot.
	/// </summary>
	private const int ZANRYU = 0;	// 残留
	private const int SHOKAKU = 1;	// 昇格
	private const int HATSU_SHOKAKU = 2;	// 初昇格
	private const int RANK_UP_IN_TOP_LEAGUE = 3;	// トップリーグでランクアップ

	/// <summary>
	/// Index of the reward the next GotABonusItem step narrates. It is static, so every
	/// PopupLeagueBonus instance shares it, and only ShowBonusGuide resets it to 0.
	/// </summary>
	private static int rewardCounter;

	/// <summary>
	/// 先週の報酬
	/// </summary>
	/// <remarks>
	/// 最大3種類の報酬パネルができる可能性がある。
	/// </remarks>
	private LdbLeagueInfo.LastWeekReward[] rewards = new LdbLeagueInfo.LastWeekReward[3];

	
	/// <summary>
	/// Loads the rewards at creation, so the three-slot placeholder array is replaced by table data
	/// from the start.
	/// </summary>
	private void Awake()
	{
		SetRewards();
	}

	private void SetRewards()
	{
		// Replaces the array with the table's Last_week_reward; its length, not the initial three
		// slots, bounds the loops and indexes below.
		rewards = LDBManager.Instance.GetTable<LdbLeagueInfo>().Last_week_reward;
	}

	/// <summary>
	/// リーグボーナスを口頭で紹介する
	/// </summary>
	private void ShowBonusGuide()
	{
		// Each guide starts from the first reward, with the rewards reloaded before narration
		// begins; while it runs the array must stay the one the counter indexes into.
		rewardCounter = 0;
		SetRewards();

		// Queues one GotABonusItem step per valid slot. For example, reward types [Money, -1,
		// GoldenBall] queue two steps and then Finalize, three clicks in all.
		for (int i = 0; i < rewards.Length; i++)
		{
			if (rewards[i].reward_type != (LdbPresent.PresentType)INVALID)
			{
				TutorialManager.AddMethodOnClick(GotABonusItem);
			}
		}
		// Queued after all reward steps, so the tutorial ends only after the last reward message
		// has been shown.
		TutorialManager.AddMethodOnClick(Finalize);
		TutorialManager.StartTutorial();
	}

	/// <summary>
	/// リーグボーナスを獲得した時にシナリオを口頭で説明する
	/// </summary>
	/// <remarks>
	/// リーグボーナスが残留、昇格、初昇格、トップリーグ1位の場合にメッセージを変更する
	/// </remarks>
	private void GotABonusItem()
	{
		// reward_flag picks the wording, while reward_type (read by ShowImage and the skip loop)
		// picks the image.
		int flag = rewards[rewardCounter].reward_flag;
		string levelOfLeagueBonus = (flag == ZANRYU) ? "残留" :
									(flag == SHOKAKU) ? "昇格" :
									(flag == RANK_UP_IN_TOP_LEAGUE) ? "残留" :
									String.Empty;
        string message = string.Empty;
        // Any flag other than HATSU_SHOKAKU and INVALID takes this branch; a flag outside 0, 1 and
        // 3 gets an empty league word. INVALID leaves message empty.
        if (flag != HATSU_SHOKAKU && flag != INVALID)
        {
            message = "[000000]おめでとうございます!\n" + levelOfLeagueBonus + "ボーナスとして、<" + rewards[rewardCounter].reward_name + ">を差し上げます。\nボーナスはプレゼントBOXへ送られます。";
        }
        else if (flag == HATSU_SHOKAKU)
        {
            message = "[000000]初昇格ですので\n今回のみボーナスとして、<" + rewards[rewardCounter].reward_name + ">を差し上げます。\nボーナスはプレゼントBOXへ送られます。";
        }

        // Must run before rewardCounter is advanced, because ShowImage reads the same entry.
        ShowImage();

        // Moves on to the next valid entry for the next queued step. The skip loop runs only while
        // the counter is below Length-1 and stops once it reaches Length-1, so it never skips past
        // the last slot. Example with [A, -1, B]: after A the counter becomes 1, sees -1, becomes
        // 2 and stops on B.
        rewardCounter++;
        if (rewardCounter < (rewards.Length - 1))
        {
            while (rewards[rewardCounter].reward_type == (LdbPresent.PresentType)INVALID)
            {
                rewardCounter++;
                if (rewardCounter >= (rewards.Length - 1)) break;
            }
        }
		// Spoken after the images are placed; when the flag is INVALID, an empty string is shown.
		TutorialManager.ShowTheLargeSecretarySayingThat(message);
	}

	/// <summary>
	/// Shows the get caption at (-200, 50), then an image chosen by the current entry's
	/// reward_type. Most item images sit at y = img_height - 50 = 250; the ticket types use y = 300
	/// and x = -280.
	/// </summary>
	private void ShowImage()
	{
        int img_height = 300;
        GameObject getObj = TutorialManager.ShowImage("text_get!!", 1).gameObject;
        getObj.transform.localPosition = new Vector3(-200, 50, 0);

        switch (rewards[rewardCounter].reward_type)
        {
            case LdbPresent.PresentType.GoldenBall:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_goldenball_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-200, img_height - 50, 0);
                }
                break;

            case LdbPresent.PresentType.RecoverBottle:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_bottle_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.BpRecoveryBottle:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_bottle_bp_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.CpRecoveryBottle:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_bottle_cp_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            // All five ticket types share the gacha ticket sprite and its offset.
            case LdbPresent.PresentType.GachaTicket:
            case LdbPresent.PresentType.ContinueTicket:
            case LdbPresent.PresentType.PlayerMaxTicket:
            case LdbPresent.PresentType.LoungeMaxTicket:
            case LdbPresent.PresentType.FriendMaxTicket:
                {
                    GameObject imgObj = TutorialManager.ShowImage("ticket_gacha", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-280, img_height, 0);
                } break;

            case LdbPresent.PresentType.FriendPoint:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_friendpoint_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.Money:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_coin_01_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.TreasureBoxGold:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_boxgold_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.TreasureBoxSilver:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_boxsilver_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.TreasureBoxKey:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_key_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.BadgeBronze:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_badge03_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.BadgeSilver:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_badge02_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.BadgeGold:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_badge01_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.Uniform:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_ex_uniform_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.Emblem:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_ex_emblem_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;

            case LdbPresent.PresentType.GbPass:
                {
                    GameObject imgObj = TutorialManager.ShowImage("image_gacha_waribiki_ticket_XL", 0).gameObject;
                    imgObj.transform.localPosition = new Vector3(-170, img_height - 50, 0);
                } break;
            // Types without a case, including the -1 marker, show only the caption.
            default:
                {
                } break;
        }
    }

	/// <summary>
	/// Last queued step. After the tutorial is closed, control passes to whichever component on
	/// this GameObject handles StartAnimation. SendMessage without options requires a receiver, so
	/// one must exist.
	/// </summary>
	private void Finalize()
	{
		TutorialManager.FinalizeTutorialNotUpdateFlag();
		this.SendMessage("StartAnimation");
	}
}
