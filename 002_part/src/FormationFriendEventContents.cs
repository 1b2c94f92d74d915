/*
 * Builds a formation view of one team in one of three modes: the player's own deck (MyDeck2), a
 * friend (Friend), or another team's profile (Other and FriendEventMyDeck share handling). Init
 * first picks the defence-attribute sprites and starts their pulsing tweens. It then points
 * camera3D at a new RenderTexture shown by fieldTexture. Next it fills player_ids, player_mst_ids,
 * bench_ids, bench_mst_ids, field positions and hco_id from the deck, friend or profile table.
 * Last, it creates icons for starters, bench and head coach, each with a collider that messages
 * TouchPlayerIcon on this object. TouchPlayerIcon checks the touched id against those arrays.
 * OnDestroy releases the texture that Init created.
 */
using System;
using LANTEBEX;
using UnityEngine;

public class FormationFriendEventContents : MonoBehaviour
{
	public GameObject formation;

	public GameObject attribute;

	public Camera camera3D;

	public UITexture fieldTexture;

	public GameObject playerIconPrefab;

	public GameObject playerIconParent;

	public UISprite spr_attribute;

	public UISprite spr_attribute_effect;

	public UISprite spr_field_attribute_effect;

	public GameObject[] benchIconParents;

	public GameObject headCoachIconParents;

	private RenderTexture renderTexture;

	private ui_popup_team_profile.Type type;

	private Action<int, long> touchPlayerIcon;

	private const float FIELD_TEXTURE_WIDTH = 380f;

	private const float FIELD_TEXTURE_HEIGHT = 390f;

	private long keymanid;

	private int userID;

	private long[] player_ids;

	private long[] bench_ids;

	private int[] player_mst_ids;

	private int[] bench_mst_ids;

	private long hco_id = -1L;

	public void Init(TeamProfile.Type _type, int _selectDeckId, bool _use_special_player_effect, long _keyman_mng_id, int userID, Action<int, long> touchPlayerIcon)
	{
		this.userID = userID;
		// The value is cast between two different enum types by its underlying number, so matching
		// members of TeamProfile.Type and ui_popup_team_profile.Type must share the same numbers.
		type = (ui_popup_team_profile.Type)_type;
		keymanid = _keyman_mng_id;
		this.touchPlayerIcon = touchPlayerIcon;
		// Kept for the MyDeck2 path, where master ids of the user's own players are looked up from
		// managed ids.
		LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		if (type == ui_popup_team_profile.Type.MyDeck2)
		{
			// Each of the three modes lowers the formation by 30 units and shows the attribute
			// block; any other type leaves both as they are.
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			spr_field_attribute_effect.enabled = true;
			// An attribute outside the three cases leaves the sprite names as they were in the
			// prefab.
			switch (UI_get_comm_datas.GetMyDeckDefenceAttribute(_selectDeckId))
			{
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER:
				spr_attribute.spriteName = "text_POW";
				spr_attribute_effect.spriteName = "text_POW_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.SPEED:
				spr_attribute.spriteName = "text_SPE";
				spr_attribute_effect.spriteName = "text_SPE_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.TECHNIQUE:
				spr_attribute.spriteName = "text_TCH";
				spr_attribute_effect.spriteName = "text_TCH_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			// Resizes both sprites to the native size of the sprites just chosen, since the three
			// attribute texts may differ in size.
			spr_attribute.MakePixelPerfect();
			spr_attribute_effect.MakePixelPerfect();
			// Tweens a value from 0 to 1 over 0.5 s and back forever, and iTween sends it each
			// frame to SetAlpha on the same object, so the highlight and field effect pulse in and
			// out.
			iTween.ValueTo(spr_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
			iTween.ValueTo(spr_field_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_field_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
		}
		else if (type == ui_popup_team_profile.Type.Friend)
		{
			LdbFriend table5 = LDBManager.Instance.GetTable<LdbFriend>();
			LdbGame table6 = LDBManager.Instance.GetTable<LdbGame>();
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			spr_field_attribute_effect.enabled = true;
			LdbGame.GamePlayer[] players = table5.friend_detail.players;
			LdbGame.GamePlayer[] bench_players = table5.friend_detail.bench_players;
			// Starters come first, then bench, so the defence attribute is computed over the whole
			// squad.
			LdbGame.GamePlayer[] array = new LdbGame.GamePlayer[players.Length + bench_players.Length];
			players.CopyTo(array, 0);
			bench_players.CopyTo(array, players.Length);
			switch (table6.GetDefenceAttribute(array))
			{
			case LdbGame.Attribute.POWER:
				spr_attribute.spriteName = "text_POW";
				spr_attribute_effect.spriteName = "text_POW_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case LdbGame.Attribute.SPEED:
				spr_attribute.spriteName = "text_SPE";
				spr_attribute_effect.spriteName = "text_SPE_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case LdbGame.Attribute.TECHNIQUE:
				spr_attribute.spriteName = "text_TCH";
				spr_attribute_effect.spriteName = "text_TCH_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			spr_attribute.MakePixelPerfect();
			spr_attribute_effect.MakePixelPerfect();
			iTween.ValueTo(spr_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
			iTween.ValueTo(spr_field_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_field_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
		}
		else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
		{
			LdbProfile table7 = LDBManager.Instance.GetTable<LdbProfile>();
			LdbGame table8 = LDBManager.Instance.GetTable<LdbGame>();
			formation.transform.localPosition = new Vector3(0f, -30f, 0f);
			attribute.SetActive(true);
			spr_field_attribute_effect.enabled = true;
			LdbGame.GamePlayer[] players2 = table7.team_profile.players;
			LdbGame.GamePlayer[] bench_players2 = table7.team_profile.bench_players;
			LdbGame.GamePlayer[] array2 = new LdbGame.GamePlayer[players2.Length + bench_players2.Length];
			players2.CopyTo(array2, 0);
			bench_players2.CopyTo(array2, players2.Length);
			switch (table8.GetDefenceAttribute(array2))
			{
			case LdbGame.Attribute.POWER:
				spr_attribute.spriteName = "text_POW";
				spr_attribute_effect.spriteName = "text_POW_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_pow";
				break;
			case LdbGame.Attribute.SPEED:
				spr_attribute.spriteName = "text_SPE";
				spr_attribute_effect.spriteName = "text_SPE_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_spe";
				break;
			case LdbGame.Attribute.TECHNIQUE:
				spr_attribute.spriteName = "text_TCH";
				spr_attribute_effect.spriteName = "text_TCH_light";
				spr_field_attribute_effect.spriteName = "field_EF_DF_zokusei_tch";
				break;
			}
			spr_attribute.MakePixelPerfect();
			spr_attribute_effect.MakePixelPerfect();
			iTween.ValueTo(spr_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
			iTween.ValueTo(spr_field_attribute_effect.gameObject, iTween.Hash("time", 0.5f, "from", 0f, "to", 1f, "onupdate", "SetAlpha", "onupdatetarget", spr_field_attribute_effect.gameObject, "looptype", iTween.LoopType.pingPong));
		}
		// The texture size comes from the widget's local scale, truncated to int. For example, a
		// scale of 380×390 gives a 380×390 ARGB32 texture with no depth buffer.
		Vector3 localScale = fieldTexture.transform.localScale;
		renderTexture = new RenderTexture((int)localScale.x, (int)localScale.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		fieldTexture.mainTexture = renderTexture;
		camera3D.targetTexture = renderTexture;
		// The full viewport, so the camera draws over the whole render texture.
		camera3D.rect = new Rect(0f, 0f, 1f, 1f);
		// Holds each starter's normalised field position. The bench has no positions.
		Vector2[] array7 = null;
		if (type == ui_popup_team_profile.Type.MyDeck2)
		{
			LdbDeck table10 = LDBManager.Instance.GetTable<LdbDeck>();
			// In MyDeck2 the master ids are looked up from the user's players. A -1 slot has no
			// record, so its master id is -1.
			player_ids = table10.GetDeck(_selectDeckId).player_mng_id;
			player_mst_ids = Array.ConvertAll(player_ids, id => table.GetPlayerByMngId(id).player_id);
			// bench_mst_ids is left unset in this mode; bench master ids are looked up per icon
			// further down.
			bench_ids = table10.GetDeck(_selectDeckId).bench_info.player_mng_ids;
			array7 = table10.GetDeck(_selectDeckId).field_pos;
			hco_id = table10.GetDeck(_selectDeckId).headcoach_mng_id;
		}
		else if (type == ui_popup_team_profile.Type.Friend)
		{
			LdbFriend table11 = LDBManager.Instance.GetTable<LdbFriend>();
			// All arrays are sized from the friend's lists, so index i in each array refers to the
			// same starter.
			player_ids = new long[table11.friend_detail.players.Length];
			bench_ids = new long[table11.friend_detail.bench_players.Length];
			player_mst_ids = new int[table11.friend_detail.players.Length];
			bench_mst_ids = new int[table11.friend_detail.bench_players.Length];
			array7 = new Vector2[table11.friend_detail.players.Length];
			for (int i = 0; i < table11.friend_detail.players.Length; i++)
			{
				LdbGame.GamePlayer gamePlayer = table11.friend_detail.players[i];
				player_ids[i] = gamePlayer.player_mng_id;
				player_mst_ids[i] = gamePlayer.player_id;
				array7[i] = gamePlayer.field_pos;
			}
			for (int j = 0; j < table11.friend_detail.bench_players.Length; j++)
			{
				LdbGame.GamePlayer gamePlayer2 = table11.friend_detail.bench_players[j];
				bench_ids[j] = gamePlayer2.player_mng_id;
				bench_mst_ids[j] = gamePlayer2.player_id;
			}
			// A head coach counts only if its master id is positive; otherwise hco_id keeps its
			// initial -1 and no coach icon is built.
			if (0 < table11.friend_detail.head_coach.player_id)
			{
				hco_id = table11.friend_detail.head_coach.player_mng_id;
			}
		}
		else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
		{
			LdbProfile table12 = LDBManager.Instance.GetTable<LdbProfile>();
			player_ids = new long[table12.team_profile.players.Length];
			bench_ids = new long[table12.team_profile.bench_players.Length];
			player_mst_ids = new int[table12.team_profile.players.Length];
			bench_mst_ids = new int[table12.team_profile.bench_players.Length];
			array7 = new Vector2[table12.team_profile.players.Length];
			for (int k = 0; k < table12.team_profile.players.Length; k++)
			{
				LdbGame.GamePlayer gamePlayer3 = table12.team_profile.players[k];
				player_ids[k] = gamePlayer3.player_mng_id;
				player_mst_ids[k] = gamePlayer3.player_id;
				array7[k] = gamePlayer3.field_pos;
			}
			for (int l = 0; l < table12.team_profile.bench_players.Length; l++)
			{
				LdbGame.GamePlayer gamePlayer4 = table12.team_profile.bench_players[l];
				bench_ids[l] = gamePlayer4.player_mng_id;
				bench_mst_ids[l] = gamePlayer4.player_id;
			}
			// Same rule as the friend case: without a positive coach master id, hco_id stays -1.
			if (0 < table12.team_profile.head_coach.player_id)
			{
				hco_id = table12.team_profile.head_coach.player_mng_id;
			}
		}
		// player_ids is only null when the type matched none of the three modes.
		if (player_ids != null)
		{
			for (int m = 0; m < player_ids.Length; m++)
			{
				GameObject gameObject = NGUITools.AddChild(playerIconParent, playerIconPrefab);
				gameObject.transform.localPosition = new Vector3(0f, 0f, -10f);
				PlayerIconB component = gameObject.GetComponent<PlayerIconB>();
				// Master id used for the bonus-player check; it stays -1 if no mode branch sets
				// it, which skips the check.
				int num = -1;
				if (type == ui_popup_team_profile.Type.MyDeck2)
				{
					// A slot with managed id -1 is initialised from its master id instead, with
					// the fifth Init flag set to true. The same split repeats in the other two
					// modes.
					if (player_ids[m] != -1)
					{
						component.Init(player_ids[m], false, false, 0f, false, true);
						component.UseStudyingMaskSprite(true);
						num = table.GetPlayerByMngId(player_ids[m]).player_id;
					}
					else
					{
						component.Init(player_mst_ids[m], false, false, 0f, true, true);
						component.UseStudyingMaskSprite(true);
						num = player_mst_ids[m];
					}
				}
				else if (type == ui_popup_team_profile.Type.Friend)
				{
					component.SetFriendTeamPlayerFlag(true);
					if (player_ids[m] != -1)
					{
						component.Init(player_ids[m], false, false, 0f, false, false);
					}
					else
					{
						component.Init(player_mst_ids[m], false, false, 0f, true, false);
					}
					num = player_mst_ids[m];
				}
				else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
				{
					// Marks the icon whose managed id equals the keyman id passed to Init.
					component.SetOtherTeamKeymanFlag(_keyman_mng_id == player_ids[m]);
					if (player_ids[m] != -1)
					{
						component.Init(player_ids[m], false, false, 0f, false, false);
					}
					else
					{
						component.Init(player_mst_ids[m], false, false, 0f, true, false);
					}
					num = player_mst_ids[m];
				}
				bool flag = false;
				// The bonus lookup runs only when the special effect was requested and a master id
				// was resolved.
				if (_use_special_player_effect && num != -1 && !flag)
				{
					LdbCompetition table15 = LDBManager.Instance.GetTable<LdbCompetition>();
					flag = table15.IsBonusPlayer(num);
				}
				// The collider is given this object and the method name TouchPlayerIcon, plus the
				// managed id, or the master id for an empty slot.
				PLayerIconColliderSimple pLayerIconColliderSimple = gameObject.AddComponent<PLayerIconColliderSimple>();
				if (player_ids[m] != -1)
				{
					pLayerIconColliderSimple.Init(player_ids[m], base.gameObject, true, "TouchPlayerIcon", true);
				}
				else
				{
					pLayerIconColliderSimple.Init(player_mst_ids[m], base.gameObject, true, "TouchPlayerIcon", true);
				}
				if (array7 != null)
				{
					Vector3 localPosition = component.transform.localPosition;
					// Field positions are scaled by half the 380×390 field size. For example,
					// (0.5, -1) becomes (95, -195), so a range of -1..1 spans the whole field.
					localPosition.x = array7[m].x * 380f * 0.5f;
					localPosition.y = array7[m].y * 390f * 0.5f;
					localPosition.z = -10f;
					component.transform.localPosition = localPosition;
					if (flag)
					{
						// The bonus effect is loaded from Resources per icon and added as a
						// sibling at the icon's position. It appears only when field positions
						// exist.
						GameObject gameObject2 = NGUITools.AddChild(playerIconParent, Resources.Load("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject);
						gameObject2.transform.localPosition = component.transform.localPosition;
					}
				}
			}
		}
		// Bench slot n uses benchIconParents[n], so there must be a parent for every bench index
		// that has a positive id.
		if (0 < bench_ids.Length)
		{
			for (int n = 0; n < bench_ids.Length; n++)
			{
				// Slots with ids of 0 or below stay empty, with no icon and no collider.
				if (0 < bench_ids[n])
				{
					GameObject gameObject3 = NGUITools.AddChild(benchIconParents[n], playerIconPrefab);
					PlayerIconB component2 = gameObject3.GetComponent<PlayerIconB>();
					int num2 = -1;
					if (type == ui_popup_team_profile.Type.MyDeck2)
					{
						component2.Init(bench_ids[n], false, false, 0f, false, true);
						component2.UseStudyingMaskSprite(true);
						// The master id comes from the player table, because bench_mst_ids was not
						// filled in MyDeck2.
						num2 = table.GetPlayerByMngId(bench_ids[n]).player_id;
					}
					else if (type == ui_popup_team_profile.Type.Friend)
					{
						component2.SetFriendTeamPlayerFlag(true);
						component2.Init(bench_ids[n], false, false, 0f, false, false);
						num2 = bench_mst_ids[n];
					}
					else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
					{
						LdbProfile table18 = LDBManager.Instance.GetTable<LdbProfile>();
						// The bench keyman is compared with the profile's bench_keyman_mng_id, not
						// the keyman id passed to Init.
						component2.SetOtherTeamBenchKeymanFlag(bench_ids[n] == table18.team_profile.bench_keyman_mng_id);
						component2.Init(bench_ids[n], false, false, 0f, false, false);
						num2 = bench_mst_ids[n];
					}
					bool flag2 = false;
					if (_use_special_player_effect && num2 != -1 && !flag2)
					{
						LdbCompetition table19 = LDBManager.Instance.GetTable<LdbCompetition>();
						flag2 = table19.IsBonusPlayer(num2);
					}
					PLayerIconColliderSimple pLayerIconColliderSimple2 = gameObject3.AddComponent<PLayerIconColliderSimple>();
					pLayerIconColliderSimple2.Init(bench_ids[n], base.gameObject, true, "TouchPlayerIcon", true);
					// Bench icons keep the prefab's position under their slot parent; only z is
					// forced to -10, as for the starters.
					Vector3 localPosition2 = component2.transform.localPosition;
					localPosition2.z = -10f;
					component2.transform.localPosition = localPosition2;
					if (flag2)
					{
						GameObject gameObject4 = NGUITools.AddChild(benchIconParents[n], Resources.Load("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject);
						gameObject4.transform.localPosition = component2.transform.localPosition;
					}
				}
			}
		}
		// hco_id is -1 unless a mode set it. In MyDeck2 it is taken straight from the deck, so a
		// value of 0 or below means no coach icon.
		if (0 < hco_id)
		{
			GameObject gameObject5 = NGUITools.AddChild(headCoachIconParents, playerIconPrefab);
			PlayerIconB component3 = gameObject5.GetComponent<PlayerIconB>();
			if (type == ui_popup_team_profile.Type.MyDeck2)
			{
				component3.Init(hco_id, false, false, 0f, false, true);
				component3.UseStudyingMaskSprite(true);
			}
			else if (type == ui_popup_team_profile.Type.Friend)
			{
				component3.SetFriendTeamPlayerFlag(true);
				component3.Init(hco_id, false, false, 0f, false, false);
			}
			else if (type == ui_popup_team_profile.Type.Other || type == ui_popup_team_profile.Type.FriendEventMyDeck)
			{
				// The head coach gets the plain other-team flag; there is no keyman check for it.
				component3.SetOtherTeamPlayerFlag(true);
				component3.Init(hco_id, false, false, 0f, false, false);
			}
			PLayerIconColliderSimple pLayerIconColliderSimple3 = gameObject5.AddComponent<PLayerIconColliderSimple>();
			pLayerIconColliderSimple3.Init(hco_id, base.gameObject, true, "TouchPlayerIcon", true);
			Vector3 localPosition3 = component3.transform.localPosition;
			localPosition3.z = -10f;
			component3.transform.localPosition = localPosition3;
		}
	}

	/// <summary>
	/// Called by the icon colliders with the id each was given. The callback receives the id only
	/// if it is one this view stored; otherwise it receives -1.
	/// </summary>
	private void TouchPlayerIcon(long mng_id)
	{
		if (this.touchPlayerIcon != null)
		{
			// For example, in the other-team modes a slot with managed id -1 registers its master
			// id. That master id is looked up in the stored id arrays and is reported as -1 when
			// it is not there.
			bool flag = !(Array.IndexOf(player_ids, mng_id) >= 0 || Array.IndexOf(bench_ids, mng_id) >= 0 || hco_id == mng_id);
			if (!flag)
			{
				this.touchPlayerIcon(userID, mng_id);
			}
			else
			{
				this.touchPlayerIcon(userID, -1L);
			}
		}
	}

	/// <summary>
	/// Detaches the texture from the widget and the camera before releasing its GPU memory. This
	/// needs Init to have created renderTexture.
	/// </summary>
	private void OnDestroy()
	{
		fieldTexture.mainTexture = null;
		camera3D.targetTexture = null;
		renderTexture.Release();
	}
}
