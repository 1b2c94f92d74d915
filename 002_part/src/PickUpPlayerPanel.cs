/*
 * Builds a numbered lineup grid of player icons and hidden-item icons under a root object, and
 * opens detail or confirmation popups when a player icon is touched. Init places every entry,
 * gives it a numbered badge and, for players, attaches a touch collider whose handler name depends
 * on the Mode. Init also starts a looping tween that drives updateEffect, which blinks the player
 * badges. In present mode the path runs OpenConfirmPopup, then GetPlayer and then
 * Finish_GetPlayer. The id chosen in the first step is kept in selectingMasterId for the request.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickUpPlayerPanel : MonoBehaviour {

	/// <summary>
	/// Chooses the icon prefab, the badge scaling and offsets, and which touch handler each player
	/// icon calls.
	/// </summary>
	public Mode mode;
	public enum Mode{
		gachaTop,
		update,
		present
	}
	private int[] ids;
	/// <summary>
	/// Columns per row; Init always overwrites this default with num_X.
	/// </summary>
	private int width_num = 4;
	public GameObject playerIconPrefab;
	public GameObject itemIconPrefab;
	public GameObject root;
	public UIAtlas atlas;
	private GameObject connectingPopup;

	/// <summary>
	/// An entry whose player_master_id is -1 becomes a hidden item icon rather than a player icon;
	/// every entry still gets a badge showing its 1-based position.
	/// </summary>
	public void Init(Mode _mode, int num_X, float spaceX=80f, float spaceY=100f, params LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER[] players){
		//プレイヤーの数字の保管後
		lineupNums = new List<GameObject>();
		nums = new List<GameObject>();

		mode = _mode;

		width_num = num_X;
		// Centers the grid on the parent. For 6 entries, 4 columns, spaceX 80 and spaceY 100, root
		// moves to x = -(3*80)/2 = -120 and y = (ceil(6/4)-1)*100/2 = 50.
		root.transform.localPosition =
			new Vector3(-((width_num - 1) * spaceX)/2f,(Mathf.Ceil(players.Length / (float)width_num) -1) * spaceY/2f);
		//最終行の数
		int head = players.Length % width_num;
		if(mode != Mode.gachaTop){
			playerIconPrefab = Resources.Load<GameObject>("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeH_NoPanel");
		}else{
			playerIconPrefab = Resources.Load<GameObject>("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeB_NoPanel");
		}
		itemIconPrefab = Resources.Load<GameObject>("Prefabs/UI_Parts/PrizeIcon/ItemIcon");

		for(int i = 0; i< players.Length ; i++){

			if(players[i].player_master_id != -1){
				var player = NGUITools.AddChild (root, playerIconPrefab);
				if(mode == Mode.gachaTop)
					player.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
				//最終行の時だけレイアウトをずらす
				if(i <= players.Length - 1 - head){
					player.transform.localPosition += new Vector3((i % width_num)* spaceX, -(i / width_num)* spaceY, 0f);
				}else{
					// Shifts the short last row right by spaceX*(width_num-head)/2 to center it.
					// With 4 columns and head 2 that is 80, so i=4 and 5 land at 80 and 160,
					// centered on the 0..240 span of a full row.
					player.transform.localPosition += new Vector3((i % width_num)* spaceX + spaceX * (((float)width_num - (float)head) / 2f), -(i / width_num)* spaceY, 0f);
				}
				player.GetComponent<PlayerIconBase>().Init(players[i].player_master_id, false);
				UISprite numSprite = NGUITools.AddSprite(player, atlas, "pv_gacha_num_base");
				numSprite.MakePixelPerfect();
				if(mode == Mode.gachaTop)
					numSprite.transform.transform.localScale /= 1.42f;
				numSprite.transform.localPosition = 
					(mode == Mode.gachaTop) ? (new Vector3(-23.5f, -20f, -7f)) : (new Vector3(-33.5f, -30f, -7f));
				// Only player badges are stored, so hidden-item badges never blink.
				lineupNums.Add(numSprite.gameObject);
				UISprite num = NGUITools.AddSprite(player, atlas, "common_badge_num_"+(i+1).ToString());
				num.color = Color.black;
				num.MakePixelPerfect();
				num.transform.localScale *= 0.8333333f;
				if(mode == Mode.gachaTop)
					num.transform.transform.localScale /= 1.42f;
				num.transform.localPosition = 
					(mode == Mode.gachaTop) ? (new Vector3(-26f, -20.5f, -8f)) : (new Vector3(-36.5f, -30f, -8f));

				nums.Add(num.gameObject);

				if(mode == Mode.gachaTop){
					// The string names the method on this object that is run when the icon is
					// touched. Each mode picks its own handler.
					var player_collider = player.AddComponent<PLayerIconColliderSimple>();

					player_collider.Init(players[i].player_master_id, gameObject, true, "TouchPlayerIcon_seqBase",true);
				}
				if(mode == Mode.update){
					var player_collider = player.AddComponent<PLayerIconColliderSimple>();

					player_collider.Init(players[i].player_master_id, gameObject, true, "TouchPlayerIcon_seqPopup",true);
				}
				if(mode == Mode.present){
					var player_collider = player.AddComponent<PLayerIconColliderSimple>();

					// This overload takes one extra boolean, and in present mode a touch opens the
					// confirmation popup instead of the detail view.
					player_collider.Init(players[i].player_master_id, gameObject, true, true, "OpenConfirmPopup",true);
				}


			}else{
				var item = NGUITools.AddChild (root, itemIconPrefab);
				item.GetComponent<ItemIcon>().SetSecretIcon();
				// Shrinks the item's inner parts instead of the whole icon, and z -1 keeps item
				// icons in front of player icons.
				item.transform.Find("Icon").localScale *= 0.85f;
				item.transform.Find("Panel_Bk").localScale *= 0.85f;
				//最終行の時だけレイアウトをずらす
				if(i <= players.Length - 1 - head){
					item.transform.localPosition += new Vector3((i % width_num)* spaceX, -(i / width_num)* spaceY, -1f);
				}else{
					item.transform.localPosition += new Vector3((i % width_num)* spaceX + spaceX * (((float)width_num - (float)head) / 2f), -(i / width_num)* spaceY,-1f);
				}
				UISprite numSprite = NGUITools.AddSprite(item, atlas, "pv_gacha_num_base");
				numSprite.MakePixelPerfect();
				if(mode == Mode.gachaTop)
					numSprite.transform.transform.localScale /= 1.42f;
				numSprite.transform.localPosition = 
					(mode == Mode.gachaTop) ? (new Vector3(-22f, -23f, -5f)) : (new Vector3(-27f, -30f, -7f));

				UISprite num = NGUITools.AddSprite(item, atlas, "common_badge_num_"+(i+1).ToString());
				num.color = Color.black;
				num.MakePixelPerfect();
				num.transform.localScale *= 0.8333333f;
				if(mode == Mode.gachaTop)
					num.transform.transform.localScale /= 1.42f;
				num.transform.localPosition = 
					(mode == Mode.gachaTop) ? (new Vector3(-24f, -23f, -6f)) : (new Vector3(-30f, -30f, -8f));
			}
		}

		// Ping-pongs a value between 0 and 1 over 2 seconds on this object and calls updateEffect
		// on each update.
		iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",2f,"onupdate","updateEffect","onupdatetarget",gameObject,"looptype",iTween.LoopType.pingPong));
	}

	private List<GameObject> lineupNums;
	private List<GameObject> nums;
	/// <summary>
	/// Turns the badges off only when the value is exactly 0 and on only when it is exactly 1. Any
	/// value in between leaves them as they are, so the badges blink once per swing.
	/// </summary>
	private void updateEffect(float value){

		// Returns early if Init has not run or no player icons were created.
		if(lineupNums == null || lineupNums.Count == 0){
			return;
		}
		if(value == 0f){
			for(int i = 0; i < lineupNums.Count; i++){
				lineupNums[i].SetActive(false);
				nums[i].SetActive(false);
			}
		}
		if(value == 1f){
			for(int i = 0; i < lineupNums.Count; i++){
				lineupNums[i].SetActive(true);
				nums[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Handler for icons under a SeqBase screen. It shows the master data of the touched player at
	/// maximum level.
	/// </summary>
	private void TouchPlayerIcon_seqBase(int playerMasterId){
		//すでに遷移しているときは処理しない
		if(SequenceManager.Instance.IsChanging()){
			return;
		}
		var seq = NGUITools.FindInParents<SeqBase>(this.gameObject);
		// Does nothing when the panel is not under a SeqBase.
		if(seq != null){
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -15), seq);
			seq_player_detail_popup.PARAM param;
			param = new seq_player_detail_popup.PARAM ();
			param.master_id = playerMasterId;
			var masterAsset = PlayerMasterManager.Instance.Get (playerMasterId);
			// The preview uses master values only: maximum level, the p2 stats and maximum
			// cost-up, with empty study bonuses and team colors. Skill id fields are -1.
			param.level = masterAsset.level_max;
			param.skill_lv_1 = 1;
			param.skill_lv_2 = 1;
			
			param.param_current.shoot = masterAsset.p2_shoot;
			param.param_current.dribble = masterAsset.p2_dribble;
			param.param_current.pass = masterAsset.p2_pass;
			param.param_current.tackle = masterAsset.p2_tackle;
			param.param_current.passcut = masterAsset.p2_passcut;
			param.param_current.saving = masterAsset.p2_saving;
			param.param_current.highball = masterAsset.p2_highball;
			param.param_current.pksave = masterAsset.p2_pksave;
			param.param_current.feed = masterAsset.p2_feed;
			param.param_current.response = masterAsset.p2_response;
			param.param_current.speed = masterAsset.p2_speed;
			param.param_current.power = masterAsset.p2_power;
			param.param_current.stamina = masterAsset.p2_stamina;
			param.param_current.offense = masterAsset.p2_offense;
			param.param_current.defence = masterAsset.p2_defence;
			param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
			param.skill_id_1 = -1;
			param.skill_id_2 = -1;
			param.skill_id_3 = -1;
			param.skill_lv_3 = -1;
			param.skill_id_4 = -1;
			param.skill_lv_4 = 1;
			param.skill_coach = -1;
			param.team_color = new LdbMyPlayer.TeamColor[0];

			param.param_current.costup = masterAsset.cost_up_max;
			param.param_bonus.costup = 0;
			popup.GetComponent<seq_player_detail_popup> ().Init (param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -40f);
		}
	}
	/// <summary>
	/// Same preview as TouchPlayerIcon_seqBase, but opened from a parent SeqPopup. Its depth is set
	/// relative to this panel's z so it is placed in front of the panel.
	/// </summary>
	private void TouchPlayerIcon_seqPopup(int playerMasterId){
		//すでに遷移しているときは処理しない
		if(SequenceManager.Instance.IsChanging()){
			return;
		}
		var seq = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		if(seq != null){
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, gameObject.transform.localPosition.z - 5f), seq);
			seq_player_detail_popup.PARAM param;
			param = new seq_player_detail_popup.PARAM ();
			param.master_id = playerMasterId;
			var masterAsset = PlayerMasterManager.Instance.Get (playerMasterId);
			param.level = masterAsset.level_max;
			param.skill_lv_1 = 1;
			param.skill_lv_2 = 1;
			
			param.param_current.shoot = masterAsset.p2_shoot;
			param.param_current.dribble = masterAsset.p2_dribble;
			param.param_current.pass = masterAsset.p2_pass;
			param.param_current.tackle = masterAsset.p2_tackle;
			param.param_current.passcut = masterAsset.p2_passcut;
			param.param_current.saving = masterAsset.p2_saving;
			param.param_current.highball = masterAsset.p2_highball;
			param.param_current.pksave = masterAsset.p2_pksave;
			param.param_current.feed = masterAsset.p2_feed;
			param.param_current.response = masterAsset.p2_response;
			param.param_current.speed = masterAsset.p2_speed;
			param.param_current.power = masterAsset.p2_power;
			param.param_current.stamina = masterAsset.p2_stamina;
			param.param_current.offense = masterAsset.p2_offense;
			param.param_current.defence = masterAsset.p2_defence;
			param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
			param.skill_id_1 = -1;
			param.skill_id_2 = -1;
			param.skill_id_3 = -1;
			param.skill_lv_3 = -1;
			param.skill_id_4 = -1;
			param.skill_lv_4 = 1;
			param.skill_coach = -1;
			param.team_color = new LdbMyPlayer.TeamColor[0];
			
			param.param_current.costup = masterAsset.cost_up_max;
			param.param_bonus.costup = 0;
			popup.GetComponent<seq_player_detail_popup> ().Init (param, UI_PDP_ButtonsController.MODE.ONE_BUTTON,gameObject.transform.localPosition.z - 30f);
		}
	}

	private int selectingMasterId;
	/// <summary>
	/// Keeps the touched id for GetPlayer, which runs if the confirm popup calls its "GetPlayer"
	/// method on this object.
	/// </summary>
	private void OpenConfirmPopup(int playerMasterId){
		selectingMasterId = playerMasterId;
		var par = NGUITools.FindInParents<SeqPopup>(gameObject);
		var popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_dailygacha_player_get", new Vector3(0f, 0f, -30f), par);
		popup.GetComponent<ui_popup_dailygacha_player_get>().target = this.gameObject;
		popup.GetComponent<ui_popup_dailygacha_player_get>().yesFunctionName = "GetPlayer";
		popup.GetComponent<ui_popup_dailygacha_player_get>().Init(playerMasterId);
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	private void GetPlayer(){
		var seq = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		// Takes the gacha id from the change-player popup that contains this panel. That popup
		// must be the nearest SeqPopup ancestor.
		var gachaId = seq.GetComponent<ui_popup_dailygacha_change_player>().GetGachaId();
		LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha> ();
		// Sends the acquisition request, and Finish_GetPlayer receives the result code.
		ldb.GetGachaDailyGetPLayer (gachaId, selectingMasterId, Finish_GetPlayer);
	}

	private int selectedGachaId;
	/// <summary>
	/// Code 0 adds no popup, while codes 1 and -1 each show an error message popup with their own
	/// text. Any other code shows nothing extra.
	/// </summary>
	private void Finish_GetPlayer(int code){
		var seq = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		if(code == 0){

		}else if (code == 1){
			var popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f, 0f, gameObject.transform.localPosition.z - 10f), seq);
			popup.GetComponent<ui_popup_message>().SetTitle("エラー！",false, 0f);
			popup.GetComponent<ui_popup_message>().SetMessage("このガチャは期間外です。");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}else if (code == -1){
			var popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f, 0f, gameObject.transform.localPosition.z - 10f), seq);
			popup.GetComponent<ui_popup_message>().SetTitle("エラー！",false, 0f);
			popup.GetComponent<ui_popup_message>().SetMessage("獲得に失敗しました");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		// The containing popup is closed whatever the result code.
		seq.Close();
	}
}
