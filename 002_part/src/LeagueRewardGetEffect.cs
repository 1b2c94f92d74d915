/*
 * Plays the full-screen animation for one league or ranking reward and then shows the next button.
 * Action runs first: it fills in the message text and header sprite, creates two extra cameras
 * from effectCameraPrefab, and picks either a sprite or a 3D player figure for the reward. It then
 * starts the _action coroutine, which runs three timed phases: the header shrinks in, pauses, then
 * moves up while the reward grows in. rewardType and rewardParam are stored by Action and read
 * again by _action and isItemReward. Skip zeroes the phase lengths, and OnDisable destroys the
 * cameras.
 */
using UnityEngine;
using System.Collections;

public class LeagueRewardGetEffect : LeagueResultEffect
{
	// リワード獲得時の演出プレハブ
	public GameObject rewardGet;
	public UISprite rewardGetSprite;
	public GameObject rewardParent;
	public UISprite itemSprite;
	public UISprite ticketSprite;
	public GameObject message;
	public UILabel rewardMessageLabel;

	// アイテムカメラ用プレハブ
	public GameObject effectCameraPrefab;
	public ViewportAdjuster viewportAdjuster;

	// 演出に関するパラメータ群
	public float rewardGetScaleTime;
	public float rewardGetWait;
	public float rewardAppearTime;

	/// <summary>
	/// Copied from Action's arguments before anything else reads them, because _action and
	/// isItemReward run later in the coroutine and rely on these values.
	/// </summary>
	private int rewardType;
	private int rewardParam;

    private GameObject playerFigureTexture;

	/// <summary>
	/// effectCamera1 carries the eff_No13 effect and effectCamera2 carries eff_No15. Both are
	/// created in Action and destroyed in OnDisable.
	/// </summary>
	private GameObject effectCamera1;
	private GameObject effectCamera2;
    /// <summary>
    /// rewardType is cast to MstItemTable.TYPE and decides how rewardParam is read. For PLAYER it
    /// is a player master id, for ITEM a resource item id, and for GOLD a coin size. The two flags
    /// pick the header sprite and message format; competition_reward_point is only shown when
    /// is_competition_point_reward is true.
    /// </summary>
    public void Action(
		int _rewardType,
        int _rewardParam,
        string rewardName,
        bool is_ranking_point_reward = false,
        bool is_competition_point_reward = false,
        int competition_reward_point = 0)
    {
        Init();

        rewardType = _rewardType;
        rewardParam = _rewardParam;

        if (is_competition_point_reward)
        {
            rewardMessageLabel.text = string.Format("{0}\nを獲得しました。\n\n獲得ポイント {1}pt\nの賞品となります。", rewardName, competition_reward_point);
        }
        else
        {
            rewardMessageLabel.text = string.Format("{0}\nを獲得しました。", rewardName);
        }
        // The label width is set after the text so the width applies to the final message, which
        // can run to several lines.
        UI_PDP_Utils.SetUILabelWidth(rewardMessageLabel, 600.0f);

        // If both flags are false, the header sprite from the prefab is kept. If both are true,
        // the ranking sprite wins.
        if (is_ranking_point_reward)
        {
            rewardGetSprite.spriteName = "result_text_rankpt-reward-get";
            rewardGetSprite.MakePixelPerfect();
        }
        else if (is_competition_point_reward)
        {
			rewardGetSprite.spriteName = "result_text_kakutokupt-reward-get";
            rewardGetSprite.MakePixelPerfect();
        }

		// 画面の大きさが異なるので新しいカメラを生成する
		effectCamera1 = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		// Each camera copy sits 1000 units to one side of the origin and clears only depth. Their
		// depths of 4 and 6 therefore set the order in which they draw over what is already on
		// screen.
		effectCamera1.transform.localPosition = new Vector3(1000.0f, 0.0f, 0.0f);
		effectCamera1.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera1.GetComponent<Camera>().depth = 4;
		viewportAdjuster.SetCameraViewport(effectCamera1);

		effectCamera2 = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		effectCamera2.transform.localPosition = new Vector3(-1000.0f, 0.0f, 0.0f);
		effectCamera2.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera2.GetComponent<Camera>().depth = 6;
		viewportAdjuster.SetCameraViewport(effectCamera2);

        // This switch only chooses the sprite or builds the figure. Nothing is made visible here;
        // _action switches the objects on later.
        switch ((MstItemTable.TYPE)(rewardType))
        {
            case MstItemTable.TYPE.PLAYER: // 選手
				// A misanga reward is shown as a flat sprite and no 3D figure is built, matching
				// the misanga branch in _action.
				if (ModelManager.IsMisanga(rewardParam))
				{
					itemSprite.spriteName = "image_misanga01_XL";
				}
				else
				{
					LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
					PlayerMasterAsset maD = PlayerMasterManager.Instance.Get(rewardParam);
					// If the player master lookup returns null, no figure is created and nothing
					// is drawn for a non-misanga player.
					if (maD != null)
					{
                        playerFigureTexture = ModelManager.Instance.CreatePlayerFigure(rewardParent, new Vector3(0,0,0), new Vector3(300,300,1), maD.player_id);

						// The textures are chosen from the player's position (position 0 is passed
						// as true), skin colour and the user's uniform, always using the home kit.
						Texture2D[] textureD = GetComponent<PlayerModelTextureManager>().GetTextures(((maD.position == 0)), maD.skincolor_id, user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, maD.player_id);
					    ModelManager.Instance.ChangeTextures(playerFigureTexture, textureD);
                        ModelManager.Instance.SetPlayerFigureMotion(playerFigureTexture, maD.player_id, false);
                        ModelManager.Instance.ChangePedestalTexture(playerFigureTexture, maD.player_id);
                        PlayerModelHeadManager.Instance.AttachHeadToModelManager(playerFigureTexture, maD.player_id);
                        PlayerModelHeadManager.Instance.Release();
					}
				}
                break;

            case MstItemTable.TYPE.ITEM: // 汎用アイテム
                // Resource items not listed here leave itemSprite with its prefab sprite.
                switch ((ItemMasterManager.RESOURCE_ITEM)(rewardParam))
                {
                    case ItemMasterManager.RESOURCE_ITEM.REWARD1: itemSprite.spriteName = "image_goldenball_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD2: itemSprite.spriteName = "image_bottle_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.BOTTLE_BP: itemSprite.spriteName = "image_bottle_bp_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.BOTTLE_CP: itemSprite.spriteName = "image_bottle_cp_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD3: itemSprite.spriteName = "image_medal03_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD4: itemSprite.spriteName = "image_raremedal03_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD5: itemSprite.spriteName = "image_badge01_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD6: itemSprite.spriteName = "image_badge02_XL"; break;
                    case ItemMasterManager.RESOURCE_ITEM.REWARD7: itemSprite.spriteName = "image_badge03_XL"; break;
					case ItemMasterManager.RESOURCE_ITEM.BOX_GOLD: itemSprite.spriteName = "image_boxgold_XL"; break;
					case ItemMasterManager.RESOURCE_ITEM.BOX_SILVER: itemSprite.spriteName = "image_boxsilver_XL"; break;
					case ItemMasterManager.RESOURCE_ITEM.KEY: itemSprite.spriteName = "image_key_XL"; break;
                }
                break;

            case MstItemTable.TYPE.GOLD: // お小遣い
                // Coin sizes outside 1–3 fall back to 1. For example, rewardParam 5 becomes 1 and
                // gives "image_coin_01_XL", while 2 gives "image_coin_02_XL". The clamped value is
                // also stored back into rewardParam.
                if (rewardParam < 1 || rewardParam > 3)
                {
                    rewardParam = 1;
                }
                itemSprite.spriteName = "image_coin_0" + rewardParam + "_XL";
                break;

            case MstItemTable.TYPE.PERSONAL_COLOR:
                itemSprite.spriteName = "image_friendpoint_XL";
                break;

            case MstItemTable.TYPE.REMOVAL_TAPE:
                itemSprite.spriteName = "image_ex_uniform_XL";
                break;

            case MstItemTable.TYPE.REMOVAL_TAPE_PENALTY:
                itemSprite.spriteName = "image_ex_emblem_XL";
                break;

            case MstItemTable.TYPE.SEASON_ADD_TICKET:
                itemSprite.spriteName = "image_gacha_waribiki_ticket_XL";
                break;
        }

        // Action must finish all setup before this call, because _action reads the sprites,
        // cameras and stored reward fields.
        StartCoroutine("_action");
    }

    /// <summary>
    /// Each phase sets waitTime from a field read at that moment and waits on _wait. If Skip is
    /// called partway, only the phases that follow it become instant.
    /// </summary>
    private IEnumerator _action()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.AreaClear);
        rewardGet.SetActive(true);
        // ScaleFrom starts rewardGet at 10 times its current local scale and shrinks it back over
        // rewardGetScaleTime.
        iTween.ScaleFrom(rewardGet, iTween.Hash("time", rewardGetScaleTime, "x", 10, "y", 10, "islocal", true));

        waitTime = rewardGetScaleTime;
        yield return StartCoroutine("_wait");

        // The tween is stopped and the scale is forced to 1, so rewardGet always ends at full size
        // even if the wait ended before the tween did.
        iTween.Stop(rewardGet);
        rewardGet.transform.localScale = Vector3.one;

        waitTime = rewardGetWait;
        yield return StartCoroutine("_wait");

        iTween.MoveTo(rewardGet, iTween.Hash("time", rewardAppearTime, "y", 250, "islocal", true));

        rewardParent.SetActive(true);
        // Non-player rewards use itemSprite when isItemReward is true and ticketSprite otherwise.
        // Player rewards show itemSprite only for a misanga; otherwise the figure built in Action
        // is already under rewardParent.
        if ((MstItemTable.TYPE)rewardType != MstItemTable.TYPE.PLAYER)
        {
            if (isItemReward())
            {
                itemSprite.gameObject.SetActive(true);
                itemSprite.MakePixelPerfect();
            }
            else
            {
                ticketSprite.gameObject.SetActive(true);
            }
        }
        else if (ModelManager.IsMisanga(rewardParam))
        {
            itemSprite.gameObject.SetActive(true);
            itemSprite.MakePixelPerfect();
        }

        // rewardParent grows from zero scale to its current scale in the same time rewardGet takes
        // to move up to y 250.
        iTween.ScaleFrom(rewardParent, iTween.Hash("time", rewardAppearTime, "x", 0, "y", 0, "islocal", true));
		
		// The effect child is optional. If the camera prefab has no child with this name, the step
		// is skipped.
		Transform eff_No13 = effectCamera1.transform.Find("eff_No13"); 
		if (eff_No13 != null)
		{
			eff_No13.gameObject.SetActive(true);
		}

        waitTime = rewardAppearTime;
		yield return StartCoroutine("_wait");

		// Pauseしただけだとローカル座標が設定したままになっているっぽいので位置と大きさを元に戻す
		iTween.Stop(rewardGet);
		// 250 is the same y that the MoveTo above targets, so the final layout matches a tween
		// that ran to the end.
		rewardGet.transform.localPosition = new Vector3(0, 250.0f, 0);
		iTween.Stop(rewardParent);
		rewardParent.transform.localScale = Vector3.one;
		Transform eff_No15 = effectCamera2.transform.Find("eff_No15"); 
		if (eff_No15 != null)
		{
			eff_No15.gameObject.SetActive(true);
		}
		// Final state: the message is shown, guideline is hidden and nextButton is shown, so the
		// player can go on from here.
		message.SetActive(true);
		guideline.SetActive(false);
		nextButton.SetActive(true);
	}

	/// <summary>
	/// Zeroing the three phase lengths makes any wait in _action that has not started yet finish
	/// immediately. A phase that has already set waitTime keeps its value.
	/// </summary>
	protected override void Skip()
	{
		base.Skip();
		rewardGetScaleTime = 0;
		rewardGetWait = 0;
		rewardAppearTime = 0;
	}

	/// <summary>
	/// Both cameras are created outside this object's hierarchy, so they are destroyed here when
	/// the effect is disabled.
	/// </summary>
	void OnDisable()
	{
		// カメラも用途が終わったので削除
		Destroy(effectCamera1);
		Destroy(effectCamera2);
	}

	protected override void TouchEffectNextButton()
	{
		base.TouchEffectNextButton();
	}

	/// <summary>
	/// PLAYER is never an item. GOLD, PERSONAL_COLOR and the two REMOVAL_TAPE types always are. Any
	/// other type, ITEM and SEASON_ADD_TICKET included, counts as an item only when rewardParam
	/// matches one of the listed resource items; otherwise _action shows ticketSprite.
	/// </summary>
	private bool isItemReward()
	{
		switch ((MstItemTable.TYPE)(rewardType))
		{
			case MstItemTable.TYPE.PLAYER: // 選手
				return false;

			case MstItemTable.TYPE.GOLD: // お小遣い
				return true;

			case MstItemTable.TYPE.PERSONAL_COLOR:
				return true;

			case MstItemTable.TYPE.REMOVAL_TAPE:
				return true;

			case MstItemTable.TYPE.REMOVAL_TAPE_PENALTY:
				return true;

			default:
				switch ((ItemMasterManager.RESOURCE_ITEM)(rewardParam))
				{
				case ItemMasterManager.RESOURCE_ITEM.BOX_GOLD: // BOX（金、銀、鍵）
				case ItemMasterManager.RESOURCE_ITEM.BOX_SILVER:
				case ItemMasterManager.RESOURCE_ITEM.KEY:
				case ItemMasterManager.RESOURCE_ITEM.BOTTLE_BP:
				case ItemMasterManager.RESOURCE_ITEM.BOTTLE_CP:
				case ItemMasterManager.RESOURCE_ITEM.REWARD1:
				case ItemMasterManager.RESOURCE_ITEM.REWARD2:
				case ItemMasterManager.RESOURCE_ITEM.REWARD3:
				case ItemMasterManager.RESOURCE_ITEM.REWARD4:
				case ItemMasterManager.RESOURCE_ITEM.REWARD5:
				case ItemMasterManager.RESOURCE_ITEM.REWARD6:
				case ItemMasterManager.RESOURCE_ITEM.REWARD7:
					return true;

				default:
					return false;
				}
		}
	}
}
