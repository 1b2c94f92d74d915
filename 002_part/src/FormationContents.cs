/*
 * Builds the formation panel of a team profile popup: it shows the team's defence attribute with
 * pulsing highlight sprites, renders the 3D field camera into a texture, and spawns player icons
 * for starters, bench slots and the head coach. The data source depends on the popup type: the
 * player's own deck for Defense, the friend detail table for Friend, and the team profile table
 * for Other and FriendEventMyDeck. Init creates the render texture that OnDestroy later detaches
 * and releases. Every icon gets a collider that sends its management id to TouchPlayerIcon, which
 * uses the stored type to find the same data again and open a player detail popup in front of the
 * team popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormationContents : MonoBehaviour
{
	/// <summary>
	/// Root of the formation view; Init moves it 30 units down for each of the three handled popup
	/// types.
	/// </summary>
	public GameObject formation;
	/// <summary>
	/// Container for the attribute label; Init activates it for the handled types.
	/// </summary>
	public GameObject attribute;
	/// <summary>
	/// Renders the field into renderTexture instead of the screen, using the full viewport.
	/// </summary>
	public Camera camera3D;
	/// <summary>
	/// UI texture that displays renderTexture; its local scale x and y set the texture's pixel
	/// size.
	/// </summary>
	public UITexture fieldTexture;
	public GameObject playerIconPrefab;
	/// <summary>
	/// Parent for the per-starter slot objects; each slot copies this object's layer.
	/// </summary>
	public GameObject playerIconParent;
	public UISprite spr_attribute;
	public UISprite spr_attribute_effect;
	public UISprite spr_field_attribute_effect;
	/// <summary>
	/// Indexed by bench slot position, so it needs at least as many entries as the bench id array.
	/// </summary>
	public GameObject[] benchIconParents;
	/// <summary>
	/// Parent for the single head coach icon.
	/// </summary>
	public GameObject headCoachIconParents;
	/// <summary>
	/// Created in Init and released in OnDestroy.
	/// </summary>
	private RenderTexture renderTexture;
	/// <summary>
	/// Kept so TouchPlayerIcon reads from the same table Init used.
	/// </summary>
	private ui_popup_team_profile.Type type;
	/// <summary>
	/// Field size in UI units; Init scales field positions by half of this width and height.
	/// </summary>
	private const float FIELD_TEXTURE_WIDTH = 380f;
	private const float FIELD_TEXTURE_HEIGHT = 390f;
	/// <summary>
	/// Depth offset for child popups; TouchPlayerIcon uses the same value, -50, as a literal.
	/// </summary>
	private const float CHILD_POPUP_Z_OFFSET = -50f;
	
	/// <summary>
	/// _selectDeckId is used only for Defense, _keyman_mng_id only for Other and FriendEventMyDeck
	/// starters, and _use_special_player_effect turns on the bonus player lookup for each icon.
	/// </summary>
	public void Init(ui_popup_team_profile.Type _type, int _selectDeckId, bool _use_special_player_effect, long _keyman_mng_id)
	{
		type = _type;
		// Fetched once here and used only in the Defense branches to map management ids to master
		// player ids.
		LdbMyPlayer myPlayerTable = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Defense reads the attribute from the player's own selected deck rather than computing it
		// from a member list.
		if (type == ui_popup_team_profile.Type.Defense)
		{
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			this.spr_field_attribute_effect.enabled = true;
			// If the attribute is none of the three cases, the sprites keep whatever names they
			// already had.
			switch (UI_get_comm_datas.GetMyDeckDefenceAttribute(_selectDeckId))
			{
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER:
				this.spr_attribute.spriteName = "text_POW";
				this.spr_attribute_effect.spriteName = "text_POW_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.SPEED:
				this.spr_attribute.spriteName = "text_SPE";
				this.spr_attribute_effect.spriteName = "text_SPE_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.TECHNIQUE:
				this.spr_attribute.spriteName = "text_TCH";
				this.spr_attribute_effect.spriteName = "text_TCH_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			// Resizes the sprites to the dimensions of the newly chosen sprite names.
			this.spr_attribute.MakePixelPerfect();
			this.spr_attribute_effect.MakePixelPerfect();
			// Tweens a value from 0 to 1 over 0.5 seconds and back again forever; iTween calls
			// SetAlpha on the target object at each step, so one full fade-in and fade-out takes 1
			// second.
			iTween.ValueTo(this.spr_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
			// Same endless pulse for the field effect sprite, so both highlights blink in step.
			iTween.ValueTo(this.spr_field_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_field_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
		}
		else if (type == ui_popup_team_profile.Type.Friend)
		{
			LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
			LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			this.spr_field_attribute_effect.enabled = true;
			LdbGame.GamePlayer[] players = friendTable.friend_detail.players;
			LdbGame.GamePlayer[] bench_players = friendTable.friend_detail.bench_players;
			// Starters first, then bench; for example 11 starters and 5 bench players give a
			// 16-entry array, and the attribute is computed over all of them.
			LdbGame.GamePlayer[] members = new LdbGame.GamePlayer[players.Length + bench_players.Length];
			players.CopyTo(members, 0);
			bench_players.CopyTo(members, players.Length);
			LdbGame.Attribute defenceAttribute = gameTable.GetDefenceAttribute(members);
			switch (defenceAttribute)
			{
			case LdbGame.Attribute.POWER:
				this.spr_attribute.spriteName = "text_POW";
				this.spr_attribute_effect.spriteName = "text_POW_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case LdbGame.Attribute.SPEED:
				this.spr_attribute.spriteName = "text_SPE";
				this.spr_attribute_effect.spriteName = "text_SPE_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case LdbGame.Attribute.TECHNIQUE:
				this.spr_attribute.spriteName = "text_TCH";
				this.spr_attribute_effect.spriteName = "text_TCH_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			this.spr_attribute.MakePixelPerfect();
			this.spr_attribute_effect.MakePixelPerfect();
			iTween.ValueTo(this.spr_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
			iTween.ValueTo(this.spr_field_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_field_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
		}
		else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
		{
			// Same steps as the Friend branch, but the members come from the team profile table.
			LdbProfile profileTable = LDBManager.Instance.GetTable<LdbProfile>();
			LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			this.spr_field_attribute_effect.enabled = true;
			LdbGame.GamePlayer[] players = profileTable.team_profile.players;
			LdbGame.GamePlayer[] bench_players = profileTable.team_profile.bench_players;
			LdbGame.GamePlayer[] members = new LdbGame.GamePlayer[players.Length + bench_players.Length];
			players.CopyTo(members, 0);
			bench_players.CopyTo(members, players.Length);
			LdbGame.Attribute defenceAttribute = gameTable.GetDefenceAttribute(members);
			switch (defenceAttribute)
			{
			case LdbGame.Attribute.POWER:
				this.spr_attribute.spriteName = "text_POW";
				this.spr_attribute_effect.spriteName = "text_POW_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case LdbGame.Attribute.SPEED:
				this.spr_attribute.spriteName = "text_SPE";
				this.spr_attribute_effect.spriteName = "text_SPE_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case LdbGame.Attribute.TECHNIQUE:
				this.spr_attribute.spriteName = "text_TCH";
				this.spr_attribute_effect.spriteName = "text_TCH_light";
				this.spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			this.spr_attribute.MakePixelPerfect();
			this.spr_attribute_effect.MakePixelPerfect();
			iTween.ValueTo(this.spr_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
			iTween.ValueTo(this.spr_field_attribute_effect.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.spr_field_attribute_effect.gameObject,
				"looptype",
				iTween.LoopType.pingPong
			}));
		}
		// The scale is truncated to ints, so a field texture scaled 380 by 390 gets a 380 by 390
		// pixel target; depth 0 requests no depth buffer.
		Vector3 localScale = this.fieldTexture.transform.localScale;
		this.renderTexture = new RenderTexture((int)localScale.x, (int)localScale.y, 0, RenderTextureFormat.ARGB32);
		this.renderTexture.Create();
		this.fieldTexture.mainTexture = this.renderTexture;
		this.camera3D.targetTexture = this.renderTexture;
		this.camera3D.rect = new Rect(0f, 0f, 1f, 1f);
		// These stay null if the type matches none of the branches below; playerIds and
		// benchPlayerIds also stay null for Defense, where master ids come from myPlayerTable
		// instead.
		long[] playerMngIds = null;
		long[] benchMngIds = null;
		// Head coach management id; -1 means no head coach, and only positive values get an icon.
		long playerId = -1L;
		int[] playerIds = null;
		int[] benchPlayerIds = null;
		Vector2[] fieldPositions = null;
		if (type == ui_popup_team_profile.Type.Defense)
		{
			LdbDeck deckTable = LDBManager.Instance.GetTable<LdbDeck>();
			// The deck supplies management ids and field positions directly, so no per-player copy
			// loop is needed here.
			playerMngIds = deckTable.GetDeck(_selectDeckId).player_mng_id;
			benchMngIds = deckTable.GetDeck(_selectDeckId).bench_info.player_mng_ids;
			fieldPositions = deckTable.GetDeck(_selectDeckId).field_pos;
			playerId = deckTable.GetDeck(_selectDeckId).headcoach_mng_id;
		}
		else if (type == ui_popup_team_profile.Type.Friend)
		{
			LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
			playerMngIds = new long[friendTable.friend_detail.players.Length];
			benchMngIds = new long[friendTable.friend_detail.bench_players.Length];
			playerIds = new int[friendTable.friend_detail.players.Length];
			benchPlayerIds = new int[friendTable.friend_detail.bench_players.Length];
			fieldPositions = new Vector2[friendTable.friend_detail.players.Length];
			// Splits each starter into parallel arrays indexed alike, so index i refers to the
			// same player in all three.
			for (int i = 0; i < friendTable.friend_detail.players.Length; i++)
			{
				LdbGame.GamePlayer gamePlayer = friendTable.friend_detail.players[i];
				playerMngIds[i] = gamePlayer.player_mng_id;
				playerIds[i] = gamePlayer.player_id;
				fieldPositions[i] = gamePlayer.field_pos;
			}
			for (int j = 0; j < friendTable.friend_detail.bench_players.Length; j++)
			{
				LdbGame.GamePlayer benchPlayer = friendTable.friend_detail.bench_players[j];
				benchMngIds[j] = benchPlayer.player_mng_id;
				benchPlayerIds[j] = benchPlayer.player_id;
			}
			// A head coach counts only when its master player id is positive; otherwise playerId
			// stays -1 and no icon is made.
			if (0 < friendTable.friend_detail.head_coach.player_id)
			{
				playerId = friendTable.friend_detail.head_coach.player_mng_id;
			}
		}
		else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
		{
			LdbProfile profileTable = LDBManager.Instance.GetTable<LdbProfile>();
			playerMngIds = new long[profileTable.team_profile.players.Length];
			benchMngIds = new long[profileTable.team_profile.bench_players.Length];
			playerIds = new int[profileTable.team_profile.players.Length];
			benchPlayerIds = new int[profileTable.team_profile.bench_players.Length];
			fieldPositions = new Vector2[profileTable.team_profile.players.Length];
			for (int i = 0; i < profileTable.team_profile.players.Length; i++)
			{
				LdbGame.GamePlayer gamePlayer = profileTable.team_profile.players[i];
				playerMngIds[i] = gamePlayer.player_mng_id;
				playerIds[i] = gamePlayer.player_id;
				fieldPositions[i] = gamePlayer.field_pos;
			}
			for (int j = 0; j < profileTable.team_profile.bench_players.Length; j++)
			{
				LdbGame.GamePlayer benchPlayer = profileTable.team_profile.bench_players[j];
				benchMngIds[j] = benchPlayer.player_mng_id;
				benchPlayerIds[j] = benchPlayer.player_id;
			}
			// Same head coach rule as the Friend branch, applied to the team profile.
			if (0 < profileTable.team_profile.head_coach.player_id)
			{
				playerId = profileTable.team_profile.head_coach.player_mng_id;
			}
		}
		if (playerMngIds != null)
		{
			for (int i = 0; i < playerMngIds.Length; i++)
			{
				// Each starter gets its own slot object named by its 1-based index, placed 2 units
				// further forward in z per index, with its own UIPanel.
				GameObject slot = new GameObject((i + 1).ToString())
				{
					transform = 
					{
						parent = this.playerIconParent.transform,
						localPosition = new Vector3(0f, 0f, (float)(-(float)i * 2)),
						localRotation = Quaternion.identity,
						localScale = Vector3.one
					},
					layer = this.playerIconParent.layer
				};
				slot.AddComponent<UIPanel>();
				GameObject iconObject = NGUITools.AddChild(slot, this.playerIconPrefab);
				PlayerIconB icon = iconObject.GetComponent<PlayerIconB>();
				int player_id = -1;
				if (type == ui_popup_team_profile.Type.Defense)
				{
					// Defense icons pass true in the sixth argument, unlike the other types, and
					// also turn on the studying mask sprite.
					icon.Init(playerMngIds[i], false, false, 0f, false, true, true, false, -1, -1, true);
					icon.UseStudyingMaskSprite(true);
					// Own players carry no master id in the deck, so it is looked up by management
					// id for the bonus check.
					LdbMyPlayer.MyPlayer myPlayer = myPlayerTable.GetPlayerByMngId(playerMngIds[i]);
					player_id = myPlayer.player_id;
				}
				else if (type == ui_popup_team_profile.Type.Friend)
				{
					icon.SetFriendTeamPlayerFlag(true);
					icon.Init(playerMngIds[i], false, false, 0f, false, false, true, false, -1, -1, true);
					player_id = playerIds[i];
				}
				else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
				{
					// Only the starter whose management id equals _keyman_mng_id gets the keyman
					// flag.
					icon.SetOtherTeamKeymanFlag(_keyman_mng_id == playerMngIds[i]);
					icon.Init(playerMngIds[i], false, false, 0f, false, false, true, false, -1, -1, true);
					player_id = playerIds[i];
				}
				bool isBonusPlayer = false;
				// The competition table is consulted only when the effect is requested and a
				// master id was found.
				if (_use_special_player_effect && player_id != -1 && !isBonusPlayer)
				{
					LdbCompetition competitionTable = LDBManager.Instance.GetTable<LdbCompetition>();
					isBonusPlayer = competitionTable.IsBonusPlayer(player_id);
				}
				// Taps on the icon call TouchPlayerIcon on this object with the icon's management
				// id.
				PLayerIconColliderSimple iconCollider = iconObject.AddComponent<PLayerIconColliderSimple>();
				iconCollider.Init(playerMngIds[i], base.gameObject, true, "TouchPlayerIcon", true);
				if (fieldPositions != null)
				{
					Vector3 localPosition = icon.transform.localPosition;
					// Field positions are scaled by half the field size: x 0.5 becomes 0.5 × 380 ×
					// 0.5 = 95 and y -0.4 becomes -0.4 × 390 × 0.5 = -78.
					localPosition.x = fieldPositions[i].x * 380f * 0.5f;
					localPosition.y = fieldPositions[i].y * 390f * 0.5f;
					// Later icons sit further forward within their slot, in addition to the slot's
					// own z offset.
					localPosition.z = (float)(-(float)i);
					icon.transform.localPosition = localPosition;
					if (isBonusPlayer)
					{
						// The effect is added to the same slot and placed on the icon's position
						// so it follows the icon's field spot.
						GameObject effect = NGUITools.AddChild(slot, Resources.Load("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject);
						effect.transform.localPosition = icon.transform.localPosition;
					}
				}
			}
		}
		// Bench ids of 0 or less mark empty slots and are skipped, but the index still selects
		// benchIconParents[i], so filled slots keep fixed positions.
		if (benchMngIds.Length > 0)
		{
			for (int i = 0; i < benchMngIds.Length; i++)
			{
				if (benchMngIds[i] > 0L)
				{
					GameObject iconObject = NGUITools.AddChild(this.benchIconParents[i], this.playerIconPrefab);
					PlayerIconB icon = iconObject.GetComponent<PlayerIconB>();
					int player_id = -1;
					if (type == ui_popup_team_profile.Type.Defense)
					{
						icon.Init(benchMngIds[i], false, false, 0f, false, true, true, false, -1, -1, true);
						icon.UseStudyingMaskSprite(true);
						LdbMyPlayer.MyPlayer myPlayer = myPlayerTable.GetPlayerByMngId(benchMngIds[i]);
						player_id = myPlayer.player_id;
					}
					else if (type == ui_popup_team_profile.Type.Friend)
					{
						icon.SetFriendTeamPlayerFlag(true);
						icon.Init(benchMngIds[i], false, false, 0f, false, false, true, false, -1, -1, true);
						player_id = benchPlayerIds[i];
					}
					else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
					{
						// Bench keyman comes from the profile's own bench_keyman_mng_id rather
						// than the _keyman_mng_id argument.
						LdbProfile profileTable = LDBManager.Instance.GetTable<LdbProfile>();
						icon.SetOtherTeamBenchKeymanFlag(benchMngIds[i] == profileTable.team_profile.bench_keyman_mng_id);
						icon.Init(benchMngIds[i], false, false, 0f, false, false, true, false, -1, -1, true);
						player_id = benchPlayerIds[i];
					}
					bool isBonusPlayer = false;
					if (_use_special_player_effect && player_id != -1 && !isBonusPlayer)
					{
						LdbCompetition competitionTable = LDBManager.Instance.GetTable<LdbCompetition>();
						isBonusPlayer = competitionTable.IsBonusPlayer(player_id);
					}
					PLayerIconColliderSimple iconCollider = iconObject.AddComponent<PLayerIconColliderSimple>();
					iconCollider.Init(benchMngIds[i], base.gameObject, true, "TouchPlayerIcon", true);
					Vector3 localPosition = icon.transform.localPosition;
					// Bench icons are pulled forward to z -3 inside their parent.
					localPosition.z = -3f;
					icon.transform.localPosition = localPosition;
					if (isBonusPlayer)
					{
						// The bench effect is parented to the bench slot and copies the icon's
						// position, including its z of -3.
						GameObject effect = NGUITools.AddChild(this.benchIconParents[i], Resources.Load("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject);
						effect.transform.localPosition = icon.transform.localPosition;
					}
				}
			}
		}
		// Only a positive management id, set in the branches above, produces a head coach icon.
		if (0L < playerId)
		{
			GameObject iconObject = NGUITools.AddChild(this.headCoachIconParents, this.playerIconPrefab);
			PlayerIconB icon = iconObject.GetComponent<PlayerIconB>();
			if (type == ui_popup_team_profile.Type.Defense)
			{
				icon.Init(playerId, false, false, 0f, false, true, true, false, -1, -1, true);
				icon.UseStudyingMaskSprite(true);
			}
			else if (type == ui_popup_team_profile.Type.Friend)
			{
				icon.SetFriendTeamPlayerFlag(true);
				icon.Init(playerId, false, false, 0f, false, false, true, false, -1, -1, true);
			}
			else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
			{
				// The head coach of another team uses the general other-team flag rather than a
				// keyman flag.
				icon.SetOtherTeamPlayerFlag(true);
				icon.Init(playerId, false, false, 0f, false, false, true, false, -1, -1, true);
			}
			// The head coach collider also routes to TouchPlayerIcon, which checks the head coach
			// after starters and bench.
			PLayerIconColliderSimple iconCollider = iconObject.AddComponent<PLayerIconColliderSimple>();
			iconCollider.Init(playerId, base.gameObject, true, "TouchPlayerIcon", true);
			Vector3 localPosition = icon.transform.localPosition;
			localPosition.z = -3f;
			icon.transform.localPosition = localPosition;
		}
	}
	
	/// <summary>
	/// Detaches the texture from the UI and the camera before releasing it, so neither keeps
	/// drawing with a freed target.
	/// </summary>
	private void OnDestroy()
	{
		this.fieldTexture.mainTexture = null;
		this.camera3D.targetTexture = null;
		this.renderTexture.Release();
	}
	
	/// <summary>
	/// Called by name from each icon's collider with the tapped management id.
	/// </summary>
	private void TouchPlayerIcon(long playerId)
	{
		// Does nothing without an enclosing team profile popup, or while that popup is closing or
		// scrolling, so a scroll drag does not open details.
		ui_popup_team_profile popup = NGUITools.FindInParents<ui_popup_team_profile>(base.gameObject);
		if (popup == null)
		{
			return;
		}
		if (popup.IsClosing || popup.IsScrolling)
		{
			return;
		}
		if (type == ui_popup_team_profile.Type.Defense)
		{
			// Own players open by management id in the MY category; the detail popup is placed 50
			// units in front of the team popup's z, and popup is never null here because of the
			// early return.
			GameObject detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, popup);
			detail.GetComponent<seq_player_detail_popup>().Init(playerId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, null != popup, (!(null != popup)) ? -50f : (popup.transform.localPosition.z + -50f), null, string.Empty, false, -1, -1, -1);
		}
		else if (type == ui_popup_team_profile.Type.Friend)
		{
			// Searches starters, then bench, then the head coach; the first match opens a FRIEND
			// detail popup, and no match opens nothing.
			LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
			bool found = false;
			LdbGame.GamePlayer[] players = friendTable.friend_detail.players;
			foreach (LdbGame.GamePlayer gamePlayer in players)
			{
				if (gamePlayer.player_mng_id == playerId)
				{
					GameObject detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, popup);
					detail.GetComponent<seq_player_detail_popup>().Init(gamePlayer.player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND, null != popup, (!(null != popup)) ? -50f : (popup.transform.localPosition.z + -50f), null, string.Empty, false, -1, -1, -1);
					found = true;
					break;
				}
			}
			if (!found)
			{
				LdbGame.GamePlayer[] bench_players = friendTable.friend_detail.bench_players;
				
				foreach (LdbGame.GamePlayer benchPlayer in bench_players)
				{
					if (benchPlayer.player_mng_id == playerId)
					{
						GameObject detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, popup);
						detail.GetComponent<seq_player_detail_popup>().Init(benchPlayer.player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND, null != popup, (!(null != popup)) ? -50f : (popup.transform.localPosition.z + -50f), null, string.Empty, false, -1, -1, -1);
						found = true;
						break;
					}
				}
				if (!found && friendTable.friend_detail.head_coach.player_mng_id == playerId)
				{
					GameObject detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, popup);
					detail.GetComponent<seq_player_detail_popup>().Init(friendTable.friend_detail.head_coach.player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND, null != popup, (!(null != popup)) ? -50f : (popup.transform.localPosition.z + -50f), null, string.Empty, false, -1, -1, -1);
					found = true;
				}
			}
		}
		else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
		{
			// A management id of -1 marks "not found" while searching starters, bench and head
			// coach in turn.
			LdbGame.GamePlayer target = default(LdbGame.GamePlayer);
			target.player_mng_id = -1L;
			LdbProfile profileTable = LDBManager.Instance.GetTable<LdbProfile>();
			LdbGame.GamePlayer[] players = profileTable.team_profile.players;
			foreach (LdbGame.GamePlayer gamePlayer in players)
			{
				if (gamePlayer.player_mng_id == playerId)
				{
					target = gamePlayer;
					break;
				}
			}
			if (target.player_mng_id == -1L)
			{
				LdbGame.GamePlayer[] bench_players = profileTable.team_profile.bench_players;
				
				foreach (LdbGame.GamePlayer benchPlayer in bench_players)
				{
					if (benchPlayer.player_mng_id == playerId)
					{
						target = benchPlayer;
						break;
					}
				}
			}
			if (target.player_mng_id == -1L && profileTable.team_profile.head_coach.player_mng_id == playerId)
			{
				target = profileTable.team_profile.head_coach;
			}
			// Another team's player is shown from a filled PARAM struct built from the profile
			// entry instead of from a management id.
			if (target.player_mng_id != -1L)
			{
				seq_player_detail_popup.PARAM param = default(seq_player_detail_popup.PARAM);
				param.master_id = target.player_id;
				param.level = target.level;
				param.skill_id_1 = target.skill_id_1;
				param.skill_id_2 = target.skill_id_2;
				param.skill_id_3 = target.skill_id_3;
				param.skill_id_4 = target.skill_id_4;
				param.skill_lv_1 = target.skill_level_1;
				param.skill_lv_2 = target.skill_level_2;
				param.skill_lv_3 = target.skill_level_3;
				param.skill_lv_4 = target.skill_level_4;
				param.param_current = target.current;
				param.param_bonus = target.bonus;
				param.skill_coach = target.skill_coach;
				param.team_color = target.team_color;
				param.param_current.costup = target.current.costup;
				param.param_bonus.costup = target.bonus.costup;
				param.param_study_bonus = target.studied_param;
				GameObject detail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, popup);
				// This Init overload takes the PARAM struct and uses the same 50-unit forward
				// offset from the team popup.
				detail.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, (!(null != popup)) ? -50f : (popup.transform.localPosition.z + -50f), null, string.Empty, false, -1, -1, -1, -1, false);
			}
		}
	}
}
