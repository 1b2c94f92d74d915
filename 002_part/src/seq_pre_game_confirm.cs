/*
 * Drives the screen shown before a match, and the deck registration screen for friend events.
 * Awake reads the static request_type to pick which title and buttons to show and which back
 * handler to use, then finds the child panels by hierarchy path. Drag-and-drop callbacks from the
 * player icon manager update highlight effects, field slot priorities and the skill banner.
 * Closing the deck popup sets is_change_deck, and Update then reinitialises every panel. The start
 * and register buttons run deck checks, then start coroutines that upload the deck, wait on
 * callbacks and change sequence. The button handlers share is_changing_seq to block a second
 * transition, and the coroutines share connectingPopup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class seq_pre_game_confirm : SeqBase
{
	/// <summary>
	/// Screen variants. DEFAULT and PRE_GAME are both 0, so the values that follow are HOST 1,
	/// GUEST 2, REREGIST 3 and MAX 4. These values index the four-element part arrays in Awake.
	/// </summary>
	public enum TYPE
	{
		DEFAULT = 0,
		PRE_GAME = 0,
		FRIEND_EVENT_DECK_HOST,
		FRIEND_EVENT_DECK_GUEST,
		FRIEND_EVENT_DECK_REREGIST,
		MAX
	}

	/// <summary>
	/// Must be set before the screen is instantiated, because Awake copies it into my_type once.
	/// Changing it later has no effect on an existing instance.
	/// </summary>
	public static seq_pre_game_confirm.TYPE request_type;

	private seq_pre_game_confirm.TYPE my_type;

	/// <summary>
	/// Indexed by TYPE value: Awake activates only the element whose index equals my_type. The
	/// other elements keep whatever active state the prefab gives them.
	/// </summary>
	[SerializeField]
	private GameObject[] title_parts = new GameObject[4];

	[SerializeField]
	private GameObject[] back_button_parts = new GameObject[4];

	[SerializeField]
	private GameObject[] next_button_parts = new GameObject[4];

	/// <summary>
	/// Connecting popup shared by the friend-event coroutines. Each coroutine opens it only when
	/// this is null, and closes it and resets it to null when done, so two coroutines never stack
	/// two popups. OnDestroy closes any popup still left open.
	/// </summary>
	private GameObject connectingPopup;

	private GameObject go_def_attr;

	private UI_PG_DefAttrController def_attr;

	/// <summary>
	/// Starts at MAX as a "nothing read yet" value. Awake overwrites it, and Init compares against
	/// it to decide whether to play the change effect.
	/// </summary>
	private UI_get_comm_datas.E_DEFENCE_ATTRIBUTE current_defence_attribute = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.MAX;

	private GameObject go_roll;

	private UI_PG_RollManager roll;

	private UI_PG_SkillManager skill;

	private GameObject go_rental_player;

	/// <summary>
	/// Inactive copy of the rental player panel at z -10, shown only during the first tutorial step
	/// and destroyed by TutFinish. Update turns off its colliders every frame, so it only
	/// highlights and never takes input.
	/// </summary>
	private GameObject go_rental_player_copy;

	private UI_PG_RentalPlayerController rental_player;

	private PlayerIconDDManager dd_man;

	private UI_PG_FieldManager field_man;

	/// <summary>
	/// Icon that the dragged icon was last over. OnDragOverObject compares its parent name with the
	/// new target's, so the effects are only recomputed when the hover target moves to a different
	/// slot.
	/// </summary>
	private GameObject go_drag_over;

	private SkillPanelBanner skill_banner;

	private bool is_tutorial;

	private GameObject go_tut_arrow;

	private GameObject go_tut_finger;

	private GameObject go_frame_friend;

	private GameObject go_frame_button;

	private GameObject go_grayout;

	/// <summary>
	/// Equal to the literal "back" that Awake assigns to back_sequence for the PRE_GAME type.
	/// </summary>
	private const string DEFAULT_BACK_SEQ = "back";

	/// <summary>
	/// Guard shared by every button handler and coroutine. It is set when a transition or popup
	/// flow starts and cleared when that flow fails or is cancelled. Successful transitions leave
	/// it set, because the screen is about to be left.
	/// </summary>
	private bool is_changing_seq;

	private GameObject go_deck_popup;

	/// <summary>
	/// Set by OnChangeDeck. Update consumes it once the deck popup object no longer exists.
	/// </summary>
	private bool is_change_deck;

	private GameObject go_formation_information;

	/// <summary>
	/// These four values match the literals that the Tut comment methods pass to
	/// LdbMessage.GetMessage.
	/// </summary>
	private const int tutorial_msg_01 = 144;

	private const int tutorial_msg_02 = 246;

	private const int tutorial_msg_03 = 145;

	private const int tutorial_msg_06 = 317;

	/// <summary>
	/// Local y that every tutorial secretary bubble is moved to, so all four messages appear at the
	/// same height.
	/// </summary>
	private float secretary_pos_y = -55f;

	/// <summary>
	/// Filled by CheckFriendEventTP, which the registration coroutines poll. -1 means still
	/// waiting, 0 means the user cancelled, 1 means go on with registration and 2 means go to the
	/// shop.
	/// </summary>
	private int check_friend_event_tp_result = -1;

	/// <summary>
	/// Runs before Start. It fixes the screen variant, assigns the back handler, and caches
	/// references to child panels. Every lookup is null-checked, so a prefab that lacks a panel
	/// simply leaves that field null.
	/// </summary>
	private void Awake()
	{
		this.my_type = seq_pre_game_confirm.request_type;
		// For example, with my_type HOST (1), only title_parts[1], back_button_parts[1] and
		// next_button_parts[1] are switched on.
		for (int i = 0; i < this.title_parts.Length; i++)
		{
			if (this.my_type == (seq_pre_game_confirm.TYPE)i)
			{
				this.title_parts[i].SetActive(true);
			}
		}
		for (int j = 0; j < this.back_button_parts.Length; j++)
		{
			if (this.my_type == (seq_pre_game_confirm.TYPE)j)
			{
				this.back_button_parts[j].SetActive(true);
			}
		}
		for (int k = 0; k < this.next_button_parts.Length; k++)
		{
			if (this.my_type == (seq_pre_game_confirm.TYPE)k)
			{
				this.next_button_parts[k].SetActive(true);
			}
		}
		// PRE_GAME keeps a "back" target and FinishToBack as its handler. The friend-event
		// variants clear back_sequence and use their own coroutine-based handlers, which upload
		// the deck before leaving.
		if (this.my_type == seq_pre_game_confirm.TYPE.PRE_GAME)
		{
			base.back_sequence = "back";
			this.on_back_button = new SeqBase.OnBackButton(this.FinishToBack);
			SoundManager.Instance.PlayBGM(SoundManager.BgmId.PreGame);
		}
		else if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_HOST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_GUEST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_REREGIST)
		{
			base.back_sequence = string.Empty;
			if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_HOST)
			{
				this.on_back_button = new SeqBase.OnBackButton(this.OnClickReturnBackForFriendEventHost);
			}
			else if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_GUEST)
			{
				this.on_back_button = new SeqBase.OnBackButton(this.OnClickReturnBackForFriendEventGuest);
			}
			else if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_REREGIST)
			{
				this.on_back_button = new SeqBase.OnBackButton(this.OnClickReturnBackForFriendEventReRegist);
			}
		}
		GameObject gameObject = null;
		Transform transform = null;
		// Records the current defence attribute as the baseline, so Init plays the change effect
		// only when a later reading differs.
		this.current_defence_attribute = UI_get_comm_datas.GetDefenceAttribute(true);
		transform = base.transform.Find("Anchor_Center/Panel/Field");
		if (null != transform)
		{
			gameObject = transform.gameObject;
		}
		if (null != gameObject)
		{
			this.field_man = gameObject.GetComponent<UI_PG_FieldManager>();
		}
		transform = base.transform.Find("Anchor_Center/Panel/DefenceAttribute");
		if (null != transform)
		{
			this.go_def_attr = transform.gameObject;
		}
		if (null != this.go_def_attr)
		{
			this.def_attr = this.go_def_attr.GetComponent<UI_PG_DefAttrController>();
		}
		transform = base.transform.Find("Anchor_Center/Panel/Roll");
		if (null != transform)
		{
			this.go_roll = transform.gameObject;
		}
		if (null != this.go_roll)
		{
			this.roll = this.go_roll.GetComponent<UI_PG_RollManager>();
		}
		transform = base.transform.Find("Anchor_Center/SkillPanel/Panel");
		if (null != transform)
		{
			gameObject = transform.gameObject;
		}
		if (null != gameObject)
		{
			this.skill_banner = gameObject.GetComponent<SkillPanelBanner>();
		}
		transform = base.transform.Find("Anchor_Center/Panel/RentalPlayer");
		if (null != transform)
		{
			this.go_rental_player = transform.gameObject;
		}
		if (null != this.go_rental_player)
		{
			// Friend-event variants hide the rental player panel entirely, so rental_player and
			// its tutorial copy stay null for them.
			if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_GUEST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_HOST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_REREGIST)
			{
				this.go_rental_player.SetActive(false);
			}
			else
			{
				this.rental_player = this.go_rental_player.GetComponent<UI_PG_RentalPlayerController>();
				gameObject = this.go_rental_player.transform.parent.gameObject;
				// The copy goes under the same parent at the same x and y, with z set to -10. It
				// starts hidden, and Tut1stComment reveals it.
				this.go_rental_player_copy = UI_PDP_Utils.CopyGameObject(this.go_rental_player, new Vector3(this.go_rental_player.transform.localPosition.x, this.go_rental_player.transform.localPosition.y, -10f), this.go_rental_player.transform.localScale, gameObject, false, true);
				if (null != this.go_rental_player_copy)
				{
					this.go_rental_player_copy.SetActive(false);
				}
			}
		}
		// Every tutorial overlay starts hidden. The tutorial callbacks and OnChangePlayers switch
		// them on and off step by step.
		transform = base.transform.Find("Anchor_Center/Panel_Tutorial/Arrow");
		if (null != transform)
		{
			this.go_tut_arrow = transform.gameObject;
		}
		if (null != this.go_tut_arrow)
		{
			this.go_tut_arrow.SetActive(false);
		}
		transform = base.transform.Find("Anchor_Center/Panel_Tutorial/Finger");
		if (null != transform)
		{
			this.go_tut_finger = transform.gameObject;
		}
		if (null != this.go_tut_finger)
		{
			this.go_tut_finger.SetActive(false);
		}
		transform = base.transform.Find("Anchor_Center/Panel_Tutorial/FrameFriend");
		if (null != transform)
		{
			this.go_frame_friend = transform.gameObject;
		}
		if (null != this.go_frame_friend)
		{
			this.go_frame_friend.SetActive(false);
		}
		transform = base.transform.Find("Anchor_Center/Panel_Tutorial/FrameButton");
		if (null != transform)
		{
			this.go_frame_button = transform.gameObject;
		}
		if (null != this.go_frame_button)
		{
			this.go_frame_button.SetActive(false);
		}
		transform = base.transform.Find("Anchor_Center/Panel_Tutorial/Grayout");
		if (null != transform)
		{
			this.go_grayout = transform.gameObject;
		}
		if (null != this.go_grayout)
		{
			this.go_grayout.SetActive(false);
		}
		transform = base.transform.Find("Anchor_Center/Panel/Formation");
		if (null != transform)
		{
			this.go_formation_information = transform.gameObject;
		}
		this.dd_man = base.gameObject.GetComponent<PlayerIconDDManager>();
		// Enables the footer singleton, shows the header and hides the footer through the sequence
		// manager.
		Singleton<Footer>.Instance.Enabled();
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();
	}

	private void OnDestroy()
	{
		// Closes any connecting popup still open when the screen is destroyed, for example when a
		// coroutine is cut off mid-flow.
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	/// <summary>
	/// Runs Init once more after Awake, then decides on tutorial mode. The first-game tutorial runs
	/// only for the PRE_GAME variant, only when that guide has never been played, and never in
	/// LEAGUE mode. While it runs, the hardware back button is disabled.
	/// </summary>
	private void Start()
	{
		this.Init();
		if (this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_GUEST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_HOST || this.my_type == seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_REREGIST)
		{
			this.is_tutorial = false;
			this.SetBackSequenceFlag(true);
		}
		else
		{
			LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
			if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.FirstGame) && table.game_mode != LdbGame.GameMode.LEAGUE)
			{
				this.SetBackSequenceFlag(false);
				// Registered in this order: the four secretary messages, then TutFinish, which
				// ends the tutorial and re-enables the back button.
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tut1stComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tut2ndComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tut3rdComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tut6thComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.TutFinish));
				TutorialManager.WaitForTutorial();
				this.is_tutorial = true;
			}
			else
			{
				this.is_tutorial = false;
				this.SetBackSequenceFlag(true);
			}
		}
		if (null != this.roll)
		{
			// Clearing a team color changes skill information, so the roll manager calls back here
			// to refresh the banner.
			this.roll.on_delete_team_color = new UI_PG_RollManager.onDeleteTeamColor(this.OnDeleteTeamColor);
		}
	}

	/// <summary>
	/// First tutorial step. It shows the secretary message at secretary_pos_y and hides the
	/// tutorial manager's own grayout sprite in favour of this screen's go_grayout. It also reveals
	/// the rental player copy above that grayout.
	/// </summary>
	private void Tut1stComment()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(144));
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = this.secretary_pos_y;
		gameObject.transform.localPosition = localPosition;
		UISprite component = TutorialManager.grayout.GetComponent<UISprite>();
		if (null != component)
		{
			component.enabled = false;
		}
		if (null != this.go_grayout)
		{
			this.go_grayout.SetActive(true);
		}
		if (null != this.go_rental_player_copy)
		{
			this.go_rental_player_copy.SetActive(true);
		}
	}

	private void Tut2ndComment()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(246));
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = this.secretary_pos_y;
		gameObject.transform.localPosition = localPosition;
	}

	private void Tut3rdComment()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(145));
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = this.secretary_pos_y;
		gameObject.transform.localPosition = localPosition;
	}

	private void Tut6thComment()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(317));
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = this.secretary_pos_y;
		gameObject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Last tutorial step. It removes the highlighted copy and the local grayout, then points the
	/// arrow, finger and friend frame at the rental player slot. OnChangePlayers hides these again
	/// once a player reaches the ROLL_END place.
	/// </summary>
	private void TutFinish()
	{
		if (null != this.go_rental_player_copy)
		{
			UnityEngine.Object.Destroy(this.go_rental_player_copy);
			this.go_rental_player_copy = null;
		}
		if (null != this.go_tut_arrow)
		{
			this.go_tut_arrow.SetActive(true);
		}
		if (null != this.go_tut_finger)
		{
			this.go_tut_finger.SetActive(true);
		}
		if (null != this.go_frame_friend)
		{
			this.go_frame_friend.SetActive(true);
		}
		if (null != this.go_grayout)
		{
			this.go_grayout.SetActive(false);
		}
		this.SetBackSequenceFlag(true);
		TutorialManager.FinalizeTutorial();
	}

	/// <summary>
	/// base.Update is called explicitly because this private Update hides the base one.
	/// </summary>
	private void Update()
	{
		base.Update();
		if (null != this.go_rental_player_copy)
		{
			UI_PDP_Utils.ActivateColliders(this.go_rental_player_copy, false);
		}
		// Waits until the deck popup has been destroyed, because Unity's == null check is true for
		// destroyed objects, and only then rebuilds the panels for the new deck. Render textures
		// are reset before each manager's Init, so the managers redraw into fresh targets.
		if (null == this.go_deck_popup && this.is_change_deck)
		{
			this.Init();
			if (null != this.field_man)
			{
				this.field_man.ResetRenderTexture();
			}
			if (null != this.roll)
			{
				this.roll.ResetRenderTexture();
			}
			if (null != this.rental_player)
			{
				this.rental_player.ResetRenderTexture();
			}
			if (null != this.field_man)
			{
				this.field_man.Init();
			}
			if (null != this.roll)
			{
				this.roll.Init();
			}
			if (null != this.rental_player)
			{
				this.rental_player.Init();
			}
			if (null != this.skill)
			{
				this.skill.Init();
			}
			if (null != this.dd_man)
			{
				this.dd_man.Init();
			}
			this.is_change_deck = false;
		}
	}

	/// <summary>
	/// Re-reads the defence attribute. It plays the change effect only when the value differs from
	/// current_defence_attribute, then stores the new value, so repeated calls with no change stay
	/// silent. The controller is initialised with the fresh value either way.
	/// </summary>
	private void Init()
	{
		UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defenceAttribute = UI_get_comm_datas.GetDefenceAttribute(true);
		if (this.current_defence_attribute != defenceAttribute)
		{
			this.StartDefAttrChangeEffect();
			this.current_defence_attribute = defenceAttribute;
		}
		if (null != this.def_attr)
		{
			this.def_attr.Init(defenceAttribute);
		}
	}

	private void StartDefAttrChangeEffect()
	{
		if (null != this.def_attr)
		{
			this.def_attr.StartDefAttrChangeEffect();
		}
	}

	public void CancelDefAttrChangeEffect()
	{
		if (null != this.def_attr)
		{
			this.def_attr.CancelDefAttrChangeEffect();
		}
	}

	/// <summary>
	/// Pauses or resumes the effect animations on the defence attribute panel and the field panel
	/// together.
	/// </summary>
	public void PauseEffectAnimation(bool _pause)
	{
		if (null != this.def_attr)
		{
			this.def_attr.PauseEffectAnimation(_pause);
		}
		if (null != this.field_man)
		{
			this.field_man.PauseEffectAnimation(_pause);
		}
	}

	/// <summary>
	/// Receives the two icons involved in a swap. On a SAME_NAME result it shows the replace
	/// warning and returns before any panel refresh or banner reset. Otherwise it updates the
	/// rental status and field marks, and handles the ROLL_END place.
	/// </summary>
	private void OnChangePlayers(GameObject[] _gos)
	{
		if (null != this.dd_man)
		{
			PlayerIconDDManager.E_CHANGE_PLAYER_RESULT changeResult = this.dd_man.ChangePlayers(_gos, false);
			if (changeResult == PlayerIconDDManager.E_CHANGE_PLAYER_RESULT.SAME_NAME)
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_replace_warning", new Vector3(0f, 0f, 0f), this);
				if (null != gameObject)
				{
					seq_player_replace_warning_popup component = gameObject.GetComponent<seq_player_replace_warning_popup>();
					component.Init(seq_player_replace_warning_popup.E_KIND.SAME_NAME, -10f);
				}
				return;
			}
			if (null != this.rental_player)
			{
				this.rental_player.ChangeStatus(this.dd_man.IsFriendAtFriend());
			}
			if (null != this.field_man)
			{
				this.field_man.ResetMarks();
			}
			// Places are read from each icon's parent name, because the icon's slot is the parent
			// object.
			PlayerIconDDManager.E_PLACE firstPlace = PlayerIconDDManager.GetPlace(_gos[0].transform.parent.name);
			PlayerIconDDManager.E_PLACE secondPlace = PlayerIconDDManager.GetPlace(_gos[1].transform.parent.name);
			// A swap that touches ROLL_END can change the defence attribute. The tutorial overlays
			// also move on to the start button frame here.
			if (firstPlace == PlayerIconDDManager.E_PLACE.ROLL_END || secondPlace == PlayerIconDDManager.E_PLACE.ROLL_END)
			{
				if (this.is_tutorial)
				{
					if (null != this.go_tut_arrow)
					{
						this.go_tut_arrow.SetActive(false);
					}
					if (null != this.go_tut_finger)
					{
						this.go_tut_finger.SetActive(false);
					}
					if (null != this.go_frame_friend)
					{
						this.go_frame_friend.SetActive(false);
					}
					if (null != this.go_frame_button)
					{
						this.go_frame_button.SetActive(true);
					}
				}
				this.Init();
				if (null != this.field_man)
				{
					this.field_man.SetDeffenceAttributeColor(this.current_defence_attribute);
				}
			}
			// Re-prioritises the field slot on the side that is not ROLL_END. Places 0 to 10 are
			// field slots, and the slot index is the parent's name parsed as a number minus one,
			// so a parent named "5" gives ReSetPriority(4). A non-numeric parent name in that
			// range would make Convert.ToInt32 throw.
			if (firstPlace == PlayerIconDDManager.E_PLACE.ROLL_END)
			{
				PlayerIconDDManager.E_PLACE targetPlace = PlayerIconDDManager.GetPlace(_gos[1].transform.parent.name);
				if (0 <= (int)targetPlace && 11 > (int)targetPlace && null != this.field_man)
				{
					this.field_man.ReSetPriority(Convert.ToInt32(_gos[1].transform.parent.name) - 1);
				}
			}
			else
			{
				PlayerIconDDManager.E_PLACE targetPlace = PlayerIconDDManager.GetPlace(_gos[0].transform.parent.name);
				if (0 <= (int)targetPlace && 11 > (int)targetPlace && null != this.field_man)
				{
					this.field_man.ReSetPriority(Convert.ToInt32(_gos[0].transform.parent.name) - 1);
				}
			}
		}
		if (this.skill_banner != null)
		{
			this.skill_banner.ResetBannerInfo();
		}
	}

	/// <summary>
	/// The Hashtable carries "in_or_out" and "game_object". Only "in" moves the player, and any
	/// other value or a missing key plays the cancel sound. The priority reset reads the object's
	/// own name, not its parent's, and the banner is refreshed in every case where _ht is not null.
	/// </summary>
	private void OnMoveFieldPlayer(Hashtable _ht)
	{
		if (_ht != null)
		{
			if (_ht.ContainsKey("in_or_out") && "in" == (_ht["in_or_out"] as string))
			{
				if (null != this.dd_man)
				{
					this.dd_man.MoveFieldPlayer(_ht);
				}
			}
			else
			{
				SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
			}
			if (_ht.ContainsKey("game_object"))
			{
				GameObject gameObject = _ht["game_object"] as GameObject;
				PlayerIconDDManager.E_PLACE place = PlayerIconDDManager.GetPlace(gameObject.name);
				if (0 <= (int)place && 11 > (int)place && null != this.field_man)
				{
					this.field_man.ReSetPriority(Convert.ToInt32(gameObject.name) - 1);
				}
			}
			if (this.skill_banner != null)
			{
				this.skill_banner.ResetBannerInfo();
			}
		}
	}

	/// <summary>
	/// _gos[0] is the icon under the pointer and may be null; _gos[1] is the dragged icon. _gos[1]
	/// is only read when _gos[0] is not null.
	/// </summary>
	private void OnDragOverObject(GameObject[] _gos)
	{
		string prevParentName = string.Empty;
		if (null != _gos[0])
		{
			PLayerIconCollider draggedCollider = _gos[1].GetComponent<PLayerIconCollider>();
			bool isMyPlayer = UI_get_comm_datas.IsMyPlayer(draggedCollider.player_mng_id);
			long draggedMngId = _gos[1].GetComponent<PLayerIconCollider>().player_mng_id;
			if (null != this.go_drag_over)
			{
				prevParentName = this.go_drag_over.transform.parent.name;
			}
			// prevParentName is empty when nothing was hovered, so the first hover always goes
			// through this branch.
			if (prevParentName != _gos[0].transform.parent.name)
			{
				PlayerIconDDManager.E_PLACE place = PlayerIconDDManager.GetPlace(_gos[0].transform.parent.name);
				bool isBenchPlayer = UI_get_comm_datas.IsMyBenchPlayer(draggedMngId);
				// When a non-bench player hovers places 16 to 20, all three highlights are
				// cleared. Any other place is highlighted on the rental and field panels, and on
				// the roll panel only if the dragged player is the user's own.
				if (!isBenchPlayer)
				{
					if (16 <= (int)place && 21 > (int)place)
					{
						if (null != this.roll)
						{
							this.roll.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
						}
						if (null != this.rental_player)
						{
							this.rental_player.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
						}
						if (null != this.field_man)
						{
							this.field_man.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
						}
						this.go_drag_over = _gos[0];
					}
					else
					{
						if (null != this.roll && isMyPlayer)
						{
							this.roll.SetDragOverEffect(place);
						}
						if (null != this.rental_player)
						{
							this.rental_player.SetDragOverEffect(place);
						}
						if (null != this.field_man)
						{
							this.field_man.SetDragOverEffect(place);
						}
						if (0 <= (int)place && 11 > (int)place && null != this.field_man)
						{
							this.field_man.ReSetPriority(Convert.ToInt32(_gos[0].transform.parent.name) - 1);
						}
						this.go_drag_over = _gos[0];
					}
				}
				else
				{
					// When a bench player is dragged, the field highlights places 16 to 20 only if
					// the target icon holds a player id above 0. Any other target clears the field
					// and rental highlights; the roll highlight is left alone.
					long targetMngId = 0L;
					PLayerIconCollider targetCollider = _gos[0].GetComponent<PLayerIconCollider>();
					if (targetCollider != null)
					{
						targetMngId = targetCollider.player_mng_id;
					}
					if (16 <= (int)place && 21 > (int)place && targetMngId > 0L)
					{
						if (null != this.field_man)
						{
							this.field_man.SetDragOverEffect(place);
						}
						this.go_drag_over = _gos[0];
					}
					else
					{
						if (null != this.field_man)
						{
							this.field_man.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
						}
						if (null != this.rental_player)
						{
							this.rental_player.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
						}
						this.go_drag_over = _gos[0];
					}
				}
			}
		}
		else
		{
			// A null target means the pointer left every icon. All highlights are cleared, and
			// go_drag_over becomes null, so the next hover is processed again.
			if (null != this.roll)
			{
				this.roll.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
			}
			if (null != this.rental_player)
			{
				this.rental_player.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
			}
			if (null != this.field_man)
			{
				this.field_man.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
			}
			this.go_drag_over = _gos[0];
		}
	}

	private void OnStopDragIcon()
	{
		if (null != this.roll)
		{
			this.roll.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
		}
		if (null != this.rental_player)
		{
			this.rental_player.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
		}
		if (null != this.field_man)
		{
			this.field_man.SetDragOverEffect(PlayerIconDDManager.E_PLACE.NONE);
		}
		this.go_drag_over = null;
	}

	/// <summary>
	/// Enables or disables returning through the hardware back button on the base sequence.
	/// </summary>
	public void SetBackSequenceFlag(bool _enable)
	{
		base.canReturnByHWButton = _enable;
	}

	/// <summary>
	/// Cleans up before leaving for PRE_GAME. It restores the rental player to the current deck,
	/// uploads the deck, and switches the BGM to Normal unless the previous prefab was the rental
	/// player select screen. It sets is_changing_seq but never changes sequence itself;
	/// OnClickReturnBack follows it with BackSequence.
	/// </summary>
	private void FinishToBack()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		if (this.is_tutorial && null != this.go_frame_button)
		{
			this.go_frame_button.SetActive(false);
		}
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != table)
		{
			table.RevertRentalPlayerCurDeck();
		}
		if (null != table)
		{
			table.UpdateNetworkDeck();
		}
		if (SequenceManager.Instance.PrebPrefabName.CompareTo("ui_rental_player_select") != 0)
		{
			SoundManager.Instance.PlayBGM(SoundManager.BgmId.Normal);
		}
	}

	/// <summary>
	/// Started only by OnClickStartGame, which has already set is_changing_seq. It first waits out
	/// any network check behind a connecting popup. After closing that popup it waits one more
	/// frame and gives up if another sequence change has begun meanwhile.
	/// </summary>
	private IEnumerator _finish_to_next()
	{
		Singleton<Footer>.Instance.methodOnClick = null;
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		if (lmp.IsNetworkChecking)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
			while (lmp.IsNetworkChecking)
			{
				yield return null;
			}
			popup.GetComponent<SeqPopup>().Close();
			yield return null;
			if (SequenceManager.Instance.IsChanging())
			{
				yield break;
			}
		}
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		lg.is_ready_network_start = false;
		this.is_changing_seq = true;
		if (this.is_tutorial && null != this.go_frame_button)
		{
			this.go_frame_button.SetActive(false);
		}
		// Players are set up and the network game is started only after the deck upload reports
		// is_finish_update_deck. Only then does the screen change to ui_pre_game.
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
			while (!ld.is_finish_update_deck)
			{
				yield return null;
			}
		}
		if (null != lg)
		{
			lg.SetupMyPlayers();
			lg.NetworkGameStart();
		}
		base.ChangeSequence("ui_pre_game", false, true);
		yield break;
	}

	/// <summary>
	/// Checks the guards before FinishToBack, because FinishToBack sets is_changing_seq and would
	/// block a second check. It also clears the footer click handler before going back.
	/// </summary>
	private void OnClickReturnBack()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		Singleton<Footer>.Instance.methodOnClick = null;
		this.FinishToBack();
		SequenceManager.Instance.BackSequence();
	}

	/// <summary>
	/// Locks transitions and the back button, then runs three checks in order: the mode's
	/// regulation, players away studying, and deck cost. Each failure opens its popup, then unlocks
	/// and returns. Passing all three decides the weather and starts _finish_to_next.
	/// </summary>
	private void OnClickStartGame()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		this.SetBackSequenceFlag(false);
		bool canStart = true;
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		LdbRegulation ldbRegulation = null;
		// The regulation comes from the joined REPRESENT event, the WORLD_TOUR area, the CUP area,
		// or the entered friend event's rule. Any other mode leaves it null, and LEAGUE skips the
		// check entirely.
		if (ldbGame.game_mode == LdbGame.GameMode.REPRESENT)
		{
			LdbRepresent ldbRepresent = LDBManager.Instance.GetTable<LdbRepresent>();
			ldbRegulation = ldbRepresent.represent_datas[ldbRepresent.JoinedEventId].regulation;
		}
		else if (ldbGame.game_mode == LdbGame.GameMode.WORLD_TOUR)
		{
			LdbMyPage myPage = LDBManager.Instance.GetTable<LdbMyPage>();
			LdbMyPage.WTArea area = myPage.GetArea(ldbGame.area_id);
			ldbRegulation = area.regulation;
		}
		else if (ldbGame.game_mode == LdbGame.GameMode.CUP)
		{
			LdbMyPage myPage = LDBManager.Instance.GetTable<LdbMyPage>();
			LdbMyPage.CUPArea cupArea = myPage.GetCupArea(ldbGame.area_id);
			ldbRegulation = cupArea.regulation;
		}
		else if (ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT)
		{
			LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
			if (friendEvent.entried_event != null)
			{
				ldbRegulation = friendEvent.entried_event.rule.ToRegulation();
			}
		}
		LdbStudyAbroad studyAbroad = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
		if (ldbGame.game_mode != LdbGame.GameMode.LEAGUE && ldbRegulation != null && ldbRegulation.rules != null && ldbRegulation.IsEnable())
		{
			canStart = ldbRegulation.CheckRegulations(true);
			if (!canStart)
			{
				// In this popup, "yes" goes to GoToHensei and "no" runs CheckStudying, both called
				// by name on this object. Cost figures appear only when CheckCostOver reports an
				// overrun and fills cost[0] and cost[1].
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_regulation", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";
				popup.GetComponent<YesNoButtonPopup>().noFunctionName = "CheckStudying";
				int[] cost = new int[2];
				if (ldbRegulation.CheckCostOver(cost))
				{
					popup.GetComponent<ui_popup_out_of_regulation>().SetCost(cost[0], cost[1], ldbGame.game_mode == LdbGame.GameMode.REPRESENT);
				}
				popup.GetComponent<ResizePopup>().SizeToFit();
				this.is_changing_seq = false;
				this.SetBackSequenceFlag(true);
				return;
			}
		}
		if (studyAbroad.CheckStudyingPlayerCurrentDeck())
		{
			if (canStart)
			{
				canStart = false;
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_studying", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";
				popup.GetComponent<ui_popup_out_of_studying>().SetMessage("留学中のスタメン/ベンチ選手がいるため\n試合ができません\n対象選手の留学を完了させるか\nスタメン/ベンチ選手を入れ替えてください");
				popup.GetComponent<ResizePopup>().SizeToFit();
				this.is_changing_seq = false;
				this.SetBackSequenceFlag(true);
				return;
			}
		}
		if (!ldbDeck.CheckCurrentDeckCost())
		{
			canStart = false;
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "チーム編成のコスト上限を超過している為\n試合を行う事が出来ません\n編成よりコスト上限が超えないように、\n編成し直してください";
			popup.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			this.SetBackSequenceFlag(true);
			return;
		}
		if (canStart)
		{
			// Weather is decided and stored in the game table before the coroutine starts, so it
			// is already fixed when NetworkGameStart runs.
			LdbWeather ldbWeather = LDBManager.Instance.GetTable<LdbWeather>();
			LdbWeather.WeatherProb[] weatherProbs = this.GetWeatherProbs();
			LdbWeather.WeatherInfo info = ldbWeather.DecideWeather(weatherProbs);
			ldbGame.SetGameWeatherInfo(info);
			base.StartCoroutine(this._finish_to_next());
		}
		else
		{
			this.is_changing_seq = false;
			this.SetBackSequenceFlag(true);
		}
	}

	/// <summary>
	/// Called by name from the popups. It restores the rental player to the current deck before
	/// going to ui_player_hensei.
	/// </summary>
	private void GoToHensei()
	{
		this.ReturnCurDeckPlayers();
		base.ChangeSequence("ui_player_hensei", false, true);
	}

	/// <summary>
	/// Called by name as the "no" handler of the regulation popup. It chains the studying popup
	/// when needed, but never starts the game.
	/// </summary>
	private void CheckStudying()
	{
		LdbStudyAbroad table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		if (table.CheckStudyingPlayerCurrentDeck())
		{
			GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_studying", new Vector3(0f, 0f, -10f), this);
			gameObject.GetComponent<YesNoButtonPopup>().target = base.gameObject;
			gameObject.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";
			gameObject.GetComponent<ui_popup_out_of_studying>().SetMessage("留学中のスタメン/ベンチ選手がいるため\n試合ができません\n対象選手の留学を完了させるか\nスタメン/ベンチ選手を入れ替えてください");
			gameObject.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void ReturnCurDeckPlayers()
	{
		LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
		table.RevertRentalPlayerCurDeck();
	}

	/// <summary>
	/// Returns the weather probability table for the current mode. Modes not listed return an empty
	/// array.
	/// </summary>
	private LdbWeather.WeatherProb[] GetWeatherProbs()
	{
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		LdbMyPage myPage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbWeather.WeatherProb[] probs = new LdbWeather.WeatherProb[0];
		switch (ldbGame.game_mode)
		{
		case LdbGame.GameMode.WORLD_TOUR:
		{
			LdbMyPage.WTMissionInfo stage = myPage.GetStage(ldbGame.stage_id);
			probs = stage.w_prob;
			break;
		}
		case LdbGame.GameMode.CUP:
		{
			LdbMyPage.WTMissionInfo cupStage = myPage.GetCupStage(ldbGame.stage_id);
			probs = cupStage.w_prob;
			break;
		}
		case LdbGame.GameMode.LEAGUE:
		{
			LdbLeague2 league = LDBManager.Instance.GetTable<LdbLeague2>();
			probs = league.w_prob;
			break;
		}
		case LdbGame.GameMode.REPRESENT:
		{
			LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
			// REPRESENT reads the phase given by the joined event's current phase_id.
			probs = represent.represent_datas[represent.JoinedEventId].phases[represent.represent_datas[represent.JoinedEventId].phase_id].w_prob;
			break;
		}
		case LdbGame.GameMode.COMPETITION:
		{
			LdbCompetition competition = LDBManager.Instance.GetTable<LdbCompetition>();
			LdbCompetition.MATCH_DATA todayMatchData = competition.GetTodayMatchData(false);
			probs = todayMatchData.weather;
			break;
		}
		case LdbGame.GameMode.FRIENDLY:
		{
			// FRIENDLY gets a single entry, weather id 1, holding the whole probability of 100.
			LdbWeather.WeatherProb[] friendlyProbs = new LdbWeather.WeatherProb[1];
			friendlyProbs[0].weather_id = 1;
			friendlyProbs[0].probability = 100;
			probs = friendlyProbs;
			break;
		}
		case LdbGame.GameMode.ARENA:
		{
			LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
			probs = arena.NextMatch.weather;
			break;
		}
		case LdbGame.GameMode.FRIEND_EVENT:
		{
			LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
			probs = friendEvent.match_info.weather;
			break;
		}
		}
		return probs;
	}

	/// <summary>
	/// Locks transitions while the deck popup is open, finds the popup by its hierarchy path so
	/// Update can watch for its destruction, and stops the defence attribute effect.
	/// </summary>
	private void TouchDeckButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_deck", new Vector3(0f, 0f, 0f), this);
		this.go_deck_popup = GameObject.Find("UI Root (2D)/UICamera/ui_popup_deck(Clone)");
		this.CancelDefAttrChangeEffect();
	}

	/// <summary>
	/// Closes the deck flow, then flags is_change_deck so Update rebuilds the panels after the
	/// popup is gone. The formation name and skill banner are refreshed right away.
	/// </summary>
	private void OnChangeDeck(List<int> _duplicate_deck_ids)
	{
		this.OnCloseDeck(_duplicate_deck_ids);
		this.is_change_deck = true;
		FormationNameController component = this.go_formation_information.GetComponent<FormationNameController>();
		component.UpdateFormationName();
		this.skill_banner.ResetBannerInfo();
	}

	/// <summary>
	/// When duplicate deck ids are given, only those decks are uploaded; an empty list uploads the
	/// current deck. Either way the lock taken by TouchDeckButton is released here.
	/// </summary>
	private void OnCloseDeck(List<int> _duplicate_deck_ids)
	{
		if (1 <= _duplicate_deck_ids.Count)
		{
			LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
			if (null != table)
			{
				table.UpdateNetworkDecks(_duplicate_deck_ids.ToArray());
			}
		}
		else
		{
			LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
			if (null != table)
			{
				table.UpdateNetworkDeck();
			}
		}
		this.is_changing_seq = false;
	}

	private void OnDeleteTeamColor()
	{
		if (this.skill_banner != null)
		{
			this.skill_banner.ResetBannerInfo();
		}
	}

	/// <summary>
	/// Back handler for HOST. It takes the lock and uploads the deck before going back; the lock
	/// stays set because the screen is being left.
	/// </summary>
	private void OnClickReturnBackForFriendEventHost()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToBackForFriendEventHost());
	}

	/// <summary>
	/// Calls BackSequence only after the deck upload finishes, with the connecting popup shown for
	/// the whole wait.
	/// </summary>
	private IEnumerator FinishToBackForFriendEventHost()
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		SequenceManager.Instance.BackSequence();
		yield break;
	}

	/// <summary>
	/// The regulation is checked against regist_rule before the lock is taken, so a failed check
	/// leaves the screen usable.
	/// </summary>
	private void OnClickRegistForFriendEventHost()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		if (!this.CheckRegulation(table.regist_rule))
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToNextForFriendEventHost());
	}

	/// <summary>
	/// Host registration: confirm the TP cost, check TP, upload the deck, then call RegistEvent
	/// with the fields of regist_rule. Every cancel or error path clears is_changing_seq, and only
	/// success moves on to ui_friend_event_top.
	/// </summary>
	private IEnumerator FinishToNextForFriendEventHost()
	{
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		GameObject popup = null;
		if (lfe.regist_rule == null)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベント条件が正しく設定されていません";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		// result stays at -1 until the yes/no callback sets it to 1 for yes or 0 for no; the loop
		// below polls it once per frame.
		int result = -1;
		popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
		popup.GetComponent<ui_popup_message_yesno>().SetTitle("このデッキで登録しますか？", 30, 30, false);
		popup.GetComponent<ui_popup_message_yesno>().SetMessage(string.Format("「はい」を押すと、\nTP{0}を消費し\nエントリー待機ルームに移動します。", lfe.info.organizer_entry_need_tp));
		popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
		{
			result = ((!is_yes) ? 0 : 1);
		};
		popup.GetComponent<ResizePopup>().SizeToFit();
		while (result == -1)
		{
			yield return null;
		}
		if (result == 0)
		{
			this.is_changing_seq = false;
			yield break;
		}
		this.CheckFriendEventTP(lfe.info.organizer_entry_need_tp);
		while (this.check_friend_event_tp_result == -1)
		{
			yield return null;
		}
		if (this.check_friend_event_tp_result == 0)
		{
			this.is_changing_seq = false;
			yield break;
		}
		// Result 2 means the user chose to buy more; the deck is uploaded before going to the
		// shop, so edits are not lost.
		if (this.check_friend_event_tp_result == 2)
		{
			if (this.connectingPopup == null)
			{
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
			}
			if (null != ld)
			{
				ld.UpdateNetworkDeck();
			}
			while (!ld.is_finish_update_deck)
			{
				yield return null;
			}
			if (this.connectingPopup != null)
			{
				this.connectingPopup.GetComponent<SeqPopup>().Close();
				this.connectingPopup = null;
			}
			base.ChangeSequence("ui_shop_GB", false, true);
			yield break;
		}
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		// int.MaxValue marks "no reply yet", and the loop waits until the callback stores the
		// server result. Errors 1, 2 and -1 each show a popup and stay on this screen; any other
		// value counts as success.
		int error = int.MaxValue;
		if (null != lfe)
		{
			lfe.RegistEvent(lfe.regist_rule.rule_weather_id, lfe.regist_rule.rule_target, lfe.regist_rule.rule_user_max, lfe.regist_rule.rule_key_number, lfe.regist_rule.rule_type, lfe.regist_rule.rule_param1, lfe.regist_rule.rule_param2, lfe.regist_rule.rule_param3, lfe.regist_rule.rule_event_name, delegate(int err)
			{
				error = err;
			});
		}
		while (error == 2147483647)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		if (error == 1)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "この編成は\n本大会のレギュレーションに\n違反しています。\nスタメン/ベンチを入れ替えて\nレギュレーションに合わせてください。";
			popup.GetComponent<ui_popup_message>().SetTitle("レギュレーション違反です！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		if (error == 2)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベント登録のためのTPが不足しています。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		if (error == -1)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベント登録できませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		base.ChangeSequence("ui_friend_event_top", false, true);
		yield break;
	}

	/// <summary>
	/// Back handler for GUEST. It takes the lock and starts the coroutine that cancels the
	/// pre-entry and uploads the deck before going back.
	/// </summary>
	private void OnClickReturnBackForFriendEventGuest()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToBackForFriendEventGuest());
	}

	/// <summary>
	/// Cancels the pre-entry first and waits for its callback, then uploads the deck and waits
	/// again. Only then does it close the connecting popup and go back.
	/// </summary>
	private IEnumerator FinishToBackForFriendEventGuest()
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		bool is_finished = false;
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		if (null != lfe)
		{
			lfe.CancelPreEntry(delegate
			{
				is_finished = true;
			});
		}
		while (!is_finished)
		{
			yield return null;
		}
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		SequenceManager.Instance.BackSequence();
		yield break;
	}

	/// <summary>
	/// Looks up the entriable event whose id matches EntryRequestEventId. If there is none, the
	/// index is -1 and the click is ignored without a popup. Otherwise the regulation check uses
	/// that event's rule.
	/// </summary>
	private void OnClickRegistForFriendEventGuest()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		int eventIndex = lfe.entriable_events.FindIndex((LdbFriendEvent.ENTRIABLE_EVENT_INFO info) => info.event_id == lfe.EntryRequestEventId);
		if (0 > eventIndex)
		{
			return;
		}
		if (!this.CheckRegulation(lfe.entriable_events[eventIndex].rule))
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToNextForFriendEventGuest());
	}

	/// <summary>
	/// Guest entry works like host registration, but it uses the participant TP cost and calls
	/// Entry instead of RegistEvent.
	/// </summary>
	private IEnumerator FinishToNextForFriendEventGuest()
	{
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		GameObject popup = null;
		int result = -1;
		popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
		popup.GetComponent<ui_popup_message_yesno>().SetTitle("このデッキで登録しますか？", 30, 30, false);
		popup.GetComponent<ui_popup_message_yesno>().SetMessage(string.Format("「はい」を押すと、\nTP{0}を消費し\nエントリー待機ルームに移動します。", lfe.info.participant_entry_need_tp));
		popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
		{
			result = ((!is_yes) ? 0 : 1);
		};
		popup.GetComponent<ResizePopup>().SizeToFit();
		while (result == -1)
		{
			yield return null;
		}
		if (result == 0)
		{
			this.is_changing_seq = false;
			yield break;
		}
		this.CheckFriendEventTP(lfe.info.participant_entry_need_tp);
		while (this.check_friend_event_tp_result == -1)
		{
			yield return null;
		}
		if (this.check_friend_event_tp_result == 0)
		{
			this.is_changing_seq = false;
			yield break;
		}
		if (this.check_friend_event_tp_result == 2)
		{
			if (this.connectingPopup == null)
			{
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
			}
			if (null != ld)
			{
				ld.UpdateNetworkDeck();
			}
			while (!ld.is_finish_update_deck)
			{
				yield return null;
			}
			if (this.connectingPopup != null)
			{
				this.connectingPopup.GetComponent<SeqPopup>().Close();
				this.connectingPopup = null;
			}
			base.ChangeSequence("ui_shop_GB", false, true);
			yield break;
		}
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		int error = int.MaxValue;
		if (null != lfe)
		{
			lfe.Entry(delegate(int err)
			{
				error = err;
			});
		}
		while (error == 2147483647)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		// Cases 2, 3 and -1 stay on this screen. Cases 1, 4 and 5 show their popup, then break and
		// still go on to ui_friend_event_top, as do any unlisted values.
		switch (error)
		{
		case 1:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベントの参加受付が終了したため、\nエントリーが完了できませんでした。\n\n参加イベント画面に戻ります。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			break;
		case 2:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "この編成は\n本大会のレギュレーションに\n違反しています。\nスタメン/ベンチを入れ替えて\nレギュレーションに合わせてください。";
			popup.GetComponent<ui_popup_message>().SetTitle("レギュレーション違反です！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		case 3:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベント参加のためのTPが不足しています。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		case 4:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "参加人数を超えたため、\nイベントに参加できませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			break;
		case 5:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベントに参加することができませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			break;
		case -1:
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベント参加できませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		base.ChangeSequence("ui_friend_event_top", false, true);
		yield break;
	}

	/// <summary>
	/// Back handler for REREGIST. It takes the lock and starts the coroutine that uploads the deck
	/// and refreshes the entered event before going back.
	/// </summary>
	private void OnClickReturnBackForFriendEventReRegist()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToBackForFriendEventReRegist());
	}

	/// <summary>
	/// Uploads the deck, then refreshes the entered event info. If the entered event id no longer
	/// matches, the entry term is over, or EventStatus is not 1, it shows an entry-period message;
	/// it goes back in every case.
	/// </summary>
	private IEnumerator FinishToBackForFriendEventReRegist()
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		bool is_finished = false;
		lfe.GetEntriedEventInfo(lfe.info.entried_event_id, delegate
		{
			is_finished = true;
		});
		while (!is_finished)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		if (lfe.info.entried_event_id != lfe.entried_event.event_id || lfe.entried_event.IsEntryTermOver() || lfe.EventStatus != 1)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetMessage("エントリー期間が終了したため、\nデッキの再登録を行えませんでした。");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		SequenceManager.Instance.BackSequence();
		yield break;
	}

	/// <summary>
	/// The regulation check uses the rule of the event already entered.
	/// </summary>
	private void OnClickRegistForFriendEventReRegist()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (this.is_changing_seq)
		{
			return;
		}
		LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		if (!this.CheckRegulation(table.entried_event.rule))
		{
			return;
		}
		this.is_changing_seq = true;
		base.StartCoroutine(this.FinishToNextForFriendEventReRegist());
	}

	/// <summary>
	/// Re-registration skips the TP check. Error 1 shows its popup but still goes on to
	/// ui_friend_event_top; errors 2 and -1 stay on this screen; any other value goes straight to
	/// ui_friend_event_top.
	/// </summary>
	private IEnumerator FinishToNextForFriendEventReRegist()
	{
		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		GameObject popup = null;
		int result = -1;
		popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
		popup.GetComponent<ui_popup_message_yesno>().SetMessage(string.Format("このデッキで再登録しますか？", new object[0]));
		popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
		{
			result = ((!is_yes) ? 0 : 1);
		};
		popup.GetComponent<ResizePopup>().SizeToFit();
		while (result == -1)
		{
			yield return null;
		}
		if (result == 0)
		{
			this.is_changing_seq = false;
			yield break;
		}
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		if (null != ld)
		{
			ld.UpdateNetworkDeck();
		}
		while (!ld.is_finish_update_deck)
		{
			yield return null;
		}
		int error = int.MaxValue;
		if (null != lfe)
		{
			lfe.ReRegistDeck(delegate(int err)
			{
				error = err;
			});
		}
		while (error == 2147483647)
		{
			yield return null;
		}
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
		if (error == 1)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "エントリー期間が終了したため、\nデッキの再登録を行えませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
		}
		else if (error == 2)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "この編成は\n本大会のレギュレーションに\n違反しています。\nスタメン/ベンチを入れ替えて\nレギュレーションに合わせてください。";
			popup.GetComponent<ui_popup_message>().SetTitle("レギュレーション違反です！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		else if (error == -1)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "再登録できませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			this.is_changing_seq = false;
			yield break;
		}
		base.ChangeSequence("ui_friend_event_top", false, true);
		yield break;
	}

	/// <summary>
	/// Maps the table's result code to a popup: 1 for regulation, 2 for players away studying, 3
	/// for cost. Any other value passes and shows nothing. It returns false whenever a popup was
	/// opened.
	/// </summary>
	private bool CheckRegulation(LdbFriendEvent.RULE rule)
	{
		bool result = true;
		LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		int regulationResult = table.CheckCurrentDeckRegulation(rule);
		if (regulationResult == 1)
		{
			SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_regulation_one_button", new Vector3(0f, 0f, -10f), this);
			result = false;
		}
		else if (regulationResult == 2)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "留学中のスタメン/ベンチ選手がいるため\n試合ができません\n対象選手の留学を完了させるか\nスタメン/ベンチ選手を入れ替えてください";
			popup.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			result = false;
		}
		else if (regulationResult == 3)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			popup.GetComponent<ui_popup_message>().message.text = "チーム編成のコスト上限を超過している為\n試合を行う事が出来ません\n編成よりコスト上限が超えないように、\n編成し直してください";
			popup.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
			popup.GetComponent<ResizePopup>().SizeToFit();
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Resets check_friend_event_tp_result to -1 first, so the caller's wait loop blocks until a
	/// value is set. If TP is enough, the result becomes 1 at once. Otherwise the popup offered
	/// depends on what the user owns: recovery bottles first, then golden balls, then a
	/// lack-of-balls popup whose "yes" gives 2 for the shop.
	/// </summary>
	private void CheckFriendEventTP(int need_tp)
	{
		this.check_friend_event_tp_result = -1;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		if (table.GetCurrentTp() < need_tp)
		{
			GameObject gameObject = null;
			if (0 < table.Recovery_bottle)
			{
				gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_item_in_stageselect", new Vector3(0f, 0f, -20f), this);
				gameObject.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
				{
					this.check_friend_event_tp_result = ((!is_yes) ? 0 : 1);
				};
			}
			else if (0 < table.Golden_ball)
			{
				gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_GB_in_stageselect", new Vector3(0f, 0f, -20f), this);
				gameObject.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
				{
					this.check_friend_event_tp_result = ((!is_yes) ? 0 : 1);
				};
			}
			else
			{
				gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB_in_stageselect", new Vector3(0f, 0f, -20f), this);
				gameObject.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool is_yes)
				{
					this.check_friend_event_tp_result = ((!is_yes) ? 0 : 2);
				};
			}
		}
		else
		{
			this.check_friend_event_tp_result = 1;
		}
	}
}
