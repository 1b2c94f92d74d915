/*
 * Runs a chain of unlock popups for tactical skills and skill slots from one stored unlock
 * category and two parameters. Start calls StartSequence, which checks the skill terms first and
 * the slot terms second. A match opens the matching popup and unlocks the entry in the table, and
 * closing the popup runs StartSequence again. When neither matches, DestroyMe clears the static
 * working flag, notifies the optional receiver and destroys the object.
 */
using UnityEngine;

public class UnlockTacticalSkillSeqManager : SeqBase 
{
	private GameObject		go_receiver = null;

	private string			receiver_fuc_name = string.Empty; 

	private const int		NEED_GB_COUNT = 1;					// 回復に必要なGB数 
	private const int		NEED_TICKET_COUNT = 1;				// 回復に必要なチケット数 
	/// <summary>
	/// Static, so shared by all instances; cleared in DestroyMe and OnDestroy and read through
	/// IsWorking.
	/// </summary>
	private static bool		is_working = false;
	/// <summary>
	/// Static unlock condition read by StartSequence; each check compares the table terms against
	/// it and against param_1 and param_2.
	/// </summary>
	private static LdbTacticalSkill.UnlockTermsCategory 	category;
	private static int 		param_1;
	private static int		param_2;

	private GameObject	popup = null;

	/// <summary>
	/// Depth used for the z position of each popup this sequence opens.
	/// </summary>
	private static float	pos_z = 0.0f;



	private void Start()
	{
		StartSequence();
	}

	private void OnDestroy()
	{
		// Closing here keeps an open popup from outliving the sequence object.
		ClosePopup();
		is_working = false;
	}

	private void StartSequence()
	{
		// Any popup still open is closed before the next check opens a new one.
		ClosePopup();

		LdbTacticalSkill ldb = (LdbTacticalSkill)LDBManager.Instance.GetTable<LdbTacticalSkill>();

		// スキルアンロック条件チェック 
		LdbTacticalSkill.SkillUnLockTerms terms_skill = CheckSkillTerms(category, param_1, param_2);
		// スロットアンロック条件チェック 
		LdbTacticalSkill.SlotUnLockTerms terms_slot  = CheckSlotTerms(category, param_1, param_2);
		
		// スキルアンロック 
		if (terms_skill.category == category) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tactical_skill_get", new Vector3(0.0f, 0.0f, pos_z), this);
			popup.GetComponent<ui_popup_tactical_skill_get>().Init(terms_skill.skill_id);
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseSkillPopup;

			// The unlock is applied right after the popup is set up, before the player closes it.
			ldb.UnLockSkill(terms_skill.id);
		}
		// スロットアンロック 
		else if (terms_slot.category == category) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tactical_slot_get", new Vector3(0.0f, 0.0f, pos_z), this);
			// スロット情報表示 
			popup.GetComponent<ui_popup_tactical_slot_get>().Init();
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseSlotPopup;
			popup.GetComponent<ResizePopup>().SizeToFit();

			ldb.UnLockSlot(terms_slot.id);
		}
		// どちらも無い場合は終了
		else {
			DestroyMe();
		}
	}

	private void OnCloseSkillPopup()
	{
		// Cleared first so that ClosePopup inside StartSequence does not call Close on the popup
		// that just finished.
		popup = null;

		// 次のチェック 
		StartSequence();
	}

	private void OnCloseSlotPopup()
	{
		popup = null;

		// 次のチェック 
		StartSequence();
	}

	private void ClosePopup()
	{
		if (null != popup) {
			SeqPopup seqpop = (SeqPopup)popup.GetComponent<SeqPopup>();
			if (null != seqpop) {
				seqpop.Close();
			}
			popup = null;
		}
	}

	private static LdbTacticalSkill.SkillUnLockTerms CheckSkillTerms(
		LdbTacticalSkill.UnlockTermsCategory _category,
		int _param_1,
		int _param_2
		)
	{
		LdbTacticalSkill ldb = (LdbTacticalSkill)LDBManager.Instance.GetTable<LdbTacticalSkill>();

		// A category mismatch from the table passes through unchanged, which StartSequence treats
		// as no match.
		LdbTacticalSkill.SkillUnLockTerms terms = ldb.GetSkillUnlockTerm(_category);
		if (terms.category == _category) {
			switch (_category) {
			// ２つ数値のうち、１つでも違っていればダメ 
			case LdbTacticalSkill.UnlockTermsCategory.WtWin:
			case LdbTacticalSkill.UnlockTermsCategory.CupWin:
				// WtWin and CupWin need an exact pair: terms 3 and 1 match only for params 3 and
				// 1.
				if (   (_param_1 != terms.param_1)
					|| (_param_2 != terms.param_2)) {
					// Setting None makes the caller's category comparison fail.
					terms.category = LdbTacticalSkill.UnlockTermsCategory.None;
				}
				break;
						
			// 対戦回数以上勝っているかどうか 
			default:
				// Other categories only need param_1 to reach the table value: terms 10 passes for
				// 10 or 12 and fails for 9.
				if (_param_1 < terms.param_1) {
					terms.category = LdbTacticalSkill.UnlockTermsCategory.None;
				}
				break;
			}
		}

		return terms;
	}

	/// <summary>
	/// Same rules as CheckSkillTerms, applied to the slot unlock table.
	/// </summary>
	private static LdbTacticalSkill.SlotUnLockTerms CheckSlotTerms(
		LdbTacticalSkill.UnlockTermsCategory _category,
		int _param_1,
		int _param_2
		)
	{
		LdbTacticalSkill ldb = (LdbTacticalSkill)LDBManager.Instance.GetTable<LdbTacticalSkill>();

		LdbTacticalSkill.SlotUnLockTerms terms = ldb.GetSlotUnlockTerm(_category);
		if (terms.category == _category) {
			switch (_category) {
			// ２つ数値のうち、１つでも違っていればダメ 
			case LdbTacticalSkill.UnlockTermsCategory.WtWin:
			case LdbTacticalSkill.UnlockTermsCategory.CupWin:
				if (   (_param_1 != terms.param_1)
					|| (_param_2 != terms.param_2)) {
					terms.category = LdbTacticalSkill.UnlockTermsCategory.None;
				}
				break;
						
			// 対戦回数以上勝っているかどうか 
			default:
				if (_param_1 < terms.param_1) {
					terms.category = LdbTacticalSkill.UnlockTermsCategory.None;
				}
				break;
			}
		}

		return terms;
	}


	public static GameObject CreateMe(
		LdbTacticalSkill.UnlockTermsCategory _category,
		int _param_1,
		int _param_2,
		GameObject _go_parent,
		float _pos_z = -10.0f
		)
	{
		return null;
	}

	// 入力禁止＆自壊判定 
	public void DestroyMe()
	{
		is_working = false;
		// The receiver is notified, with no argument, before the object is destroyed.
		if (   (null != go_receiver)
			&& (! string.IsNullOrEmpty (receiver_fuc_name))
			) {
			go_receiver.SendMessage (receiver_fuc_name);
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Static, so callers can query it without an instance.
	/// </summary>
	public static bool IsWorking()
	{
		return is_working;
	}

	/// <summary>
	/// Sets the object and function that DestroyMe notifies when the sequence ends.
	/// </summary>
	public void SetMessageReceiver (
		GameObject	_go_receiver,
		string		_fuc_name
		)
	{
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;

	}
}
