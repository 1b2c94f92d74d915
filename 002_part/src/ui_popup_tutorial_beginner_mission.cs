/*
 * Tutorial reward popup for a beginner task. Init reads the reward for kadai_id and sets the
 * caption, title, image and message. It shows the reward as a sprite or, for type 1, as a 3D
 * player figure plus an effect rendered off-screen into effect_tex. TouchButton tears down that
 * effect, camera and render texture before the base popup handles the tap.
 */
using UnityEngine;

public class ui_popup_tutorial_beginner_mission : OneButtonPopup
{
	public UILabel lbl_caption;

	public UISprite spr_arrow_L;

	public UISprite spr_arrow_R;

	public UISprite spr_title;

	public UISprite spr_image;

	public UISprite spr_item;

	public GameObject reward_parent;

	public UILabel lbl_message;

	public GameObject effect_camera_prefab;

	public GameObject eff_No26;

	public UITexture effect_tex;

	private GameObject effect_camera;

	private GameObject effect;

	private RenderTexture render_tex;

	public void Init(int kadai_id)
	{
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_worldtour_and_beginner");
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_beginner_mission_reward");
		LdbMission lDBManager = LDBManager.Instance.GetTable<LdbMission>();
		// Uses the first reward of mission kadai_id when beginner missions exist, and
		// tutorial_reward[kadai_id - 1] otherwise, so kadai_id counts from 1.
		LdbUser.BonusData reward = default(LdbUser.BonusData);
		if (lDBManager.HasBeginnerMission())
		{
			LdbMission.Mission mission = lDBManager.SearchMission(kadai_id);
			reward.type = mission.rewards[0].type;
			reward.param = mission.rewards[0].param;
			reward.name = mission.rewards[0].name;
			reward.num = mission.rewards[0].num;
		}
		else
		{
			LdbReward.TutorialReward tutorialReward = LDBManager.Instance.GetTable<LdbReward>().tutorial_reward[kadai_id - 1];
			reward.type = tutorialReward.present_type;
			reward.param = tutorialReward.present_param;
			reward.name = tutorialReward.present_name;
			reward.num = tutorialReward.present_num;
		}
		lbl_caption.text = ((!lDBManager.HasBeginnerMission()) ? "初心者イベント" : "初心者ミッション");
		lbl_caption.pivot = UIWidget.Pivot.Left;
		// Reads the label position with the pivot at Left and then at Right, places the arrows 15
		// units beyond each, then sets the pivot back to Center.
		spr_arrow_L.transform.localPosition = new Vector3(lbl_caption.transform.localPosition.x - 15f, spr_arrow_L.transform.localPosition.y, spr_arrow_L.transform.localPosition.z);
		lbl_caption.pivot = UIWidget.Pivot.Right;
		spr_arrow_R.transform.localPosition = new Vector3(lbl_caption.transform.localPosition.x + 15f, spr_arrow_R.transform.localPosition.y, spr_arrow_R.transform.localPosition.z);
		lbl_caption.pivot = UIWidget.Pivot.Center;
		// Task 1 uses the warming-up art and a message with the first world tour area name; any
		// other id uses the level 10 art and message.
		if (kadai_id == 1)
		{
			spr_title.spriteName = "tut_text_warming-up";
			spr_image.spriteName = "tut_image_warming-up_base";
			string area_name = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area[0].area_name;
			lbl_message.text = "[ff0000]チュートリアル終了後、12時間以内[ffffff]に\nワールドツアー<" + area_name + ">の\n全ステージをクリアした監督には\n<" + reward.name + ">をプレゼント!";
		}
		else
		{
			spr_title.spriteName = "tut_text_lv10-wo-mezase";
			spr_image.spriteName = "tut_image_level10_base";
			lbl_message.text = "48時間以内にLv.10になった監督には\n<" + reward.name + ">\nをプレゼント!";
		}
		spr_title.MakePixelPerfect();
		spr_image.MakePixelPerfect();
		Vector3 label_scale = lbl_message.transform.localScale;
		// Caps the displayed width at 587 by scaling x only; scale 20 with relative width 40 gives
		// 800, so x shrinks to 14.675.
		if (587f < label_scale.x * lbl_message.relativeSize.x)
		{
			float mag = 587f / (label_scale.x * lbl_message.relativeSize.x);
			label_scale.x *= mag;
			lbl_message.transform.localScale = label_scale;
		}
		// Reward types 8 to 10, and any type without a case, leave spr_item unchanged.
		switch (reward.type)
		{
		case 1:
		{
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(reward.param);
			// With no master asset for the param, type 1 adds nothing and spr_item is left as it
			// was.
			if (playerMasterAsset != null)
			{
				spr_item.enabled = false;
				LdbUser lDBManager2 = LDBManager.Instance.GetTable<LdbUser>();
				GameObject mo = ModelManager.Instance.CreatePlayerFigure(reward_parent, new Vector3(0f, 0f, -2f), new Vector3(512f, 512f, 1f), playerMasterAsset.player_id);
				Texture2D[] texs = GetComponent<PlayerModelTextureManager>().GetTextures(playerMasterAsset.position == 0, playerMasterAsset.skincolor_id, lDBManager2.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerMasterAsset.player_id);
				ModelManager.Instance.ChangeTextures(mo, texs);
				ModelManager.Instance.SetPlayerFigureMotion(mo, playerMasterAsset.player_id, false);
				ModelManager.Instance.ChangePedestalTexture(mo, playerMasterAsset.player_id);
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(mo, playerMasterAsset.player_id);
				PlayerModelHeadManager.Instance.Release();
				Vector3 rt_scale = effect_tex.transform.localScale;
				// The render texture takes its pixel size from effect_tex's scale.
				render_tex = new RenderTexture((int)rt_scale.x, (int)rt_scale.y, 0, RenderTextureFormat.ARGB32);
				render_tex.Create();
				effect_tex.mainTexture = render_tex;
				// The camera sits far from the UI at (-1000, -1000), clears to transparent and
				// targets render_tex, which effect_tex displays.
				effect_camera = Object.Instantiate(effect_camera_prefab, new Vector3(-1000f, -1000f, 0f), Quaternion.identity) as GameObject;
				Camera component = effect_camera.GetComponent<Camera>();
				component.clearFlags = CameraClearFlags.Color;
				component.backgroundColor = Color.clear;
				component.targetTexture = render_tex;
				component.rect = new Rect(0f, 0f, 1f, 1f);
				effect_tex.enabled = true;
				effect = Object.Instantiate(eff_No26, Vector3.zero, Quaternion.identity) as GameObject;
				// The effect is placed relative to the camera position, offset by (2, -1) and at z
				// 10.
				effect.transform.localPosition = new Vector3(effect_camera.transform.localPosition.x + 2f, effect_camera.transform.localPosition.y - 1f, 10f);
			}
			break;
		}
		case 2:
			// Item rewards choose a sprite by param; any other param shows the ticket sprite.
			switch (reward.param)
			{
			case 8:
				spr_item.spriteName = "sktks_new_ui_tutorial_BPbottle";
				break;
			case 9:
				spr_item.spriteName = "sktks_new_ui_tutorial_CPbottle";
				break;
			case 10:
				spr_item.spriteName = "sktks_new_ui_tutorial_medal";
				break;
			case 16:
				spr_item.spriteName = "sktks_new_ui_tutorial_study-abroad_ticket";
				break;
			case 1:
				spr_item.spriteName = "sktks_new_ui_tutorial_GB";
				break;
			case 2:
				spr_item.spriteName = "sktks_new_ui_tutorial_bottle";
				break;
			default:
				spr_item.spriteName = "sktks_new_ui_tutorial_ticket";
				break;
			}
			spr_item.MakePixelPerfect();
			break;
		case 3:
			spr_item.spriteName = "sktks_new_ui_tutorial_coin";
			spr_item.MakePixelPerfect();
			break;
		case 4:
			spr_item.spriteName = "sktks_new_ui_tutorial_FP";
			spr_item.MakePixelPerfect();
			break;
		case 5:
			spr_item.spriteName = "sktks_new_ui_tutorial_s-skill";
			spr_item.MakePixelPerfect();
			break;
		case 6:
			spr_item.spriteName = "sktks_new_ui_tutorial_s-skill_slot";
			spr_item.MakePixelPerfect();
			break;
		case 8:
		case 9:
		case 10:
			break;
		}
	}

	protected override void TouchButton()
	{
		// Stops showing the render texture before it is released further down.
		if (effect_tex.enabled)
		{
			effect_tex.enabled = false;
			effect_tex.mainTexture = null;
		}
		if (effect != null)
		{
			Object.Destroy(effect);
		}
		if (effect_camera != null)
		{
			// Clears the camera's target so it no longer points at render_tex when that texture is
			// released.
			effect_camera.GetComponent<Camera>().targetTexture = null;
			Object.Destroy(effect_camera);
		}
		if (render_tex != null)
		{
			render_tex.Release();
		}
		// The base tap handling runs last, after the effect objects are torn down.
		base.TouchButton();
	}
}
