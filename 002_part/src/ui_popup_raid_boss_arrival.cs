/*
 * Fills the raid boss arrival popup from the boss status for raidBossId, then starts a tutorial on
 * it. Init lays out the event banner, team name, DP gauge, attribute, emblem and the keyman's
 * icon. Touching that icon opens a player detail popup. The two tutorial steps disable the back
 * button while the owner message shows and re-enable it in Finalize.
 */
using UnityEngine;

public class ui_popup_raid_boss_arrival : OneButtonPopup
{
    //要素の取得
    public GameObject mainBannerRoot;
    public UILabel teamNameLabel;
    public UISlider dpSlider;
    public UILabel dpLabel;
    public UISprite attributeSprite;
    public GameObject emblem;
    public GameObject playerIconPrefab;
    public GameObject playerIconRoot;

    public void Init(int raidBossId)
    {
        LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
        LdbEventRaid.RaidStatus status = ldb_raid_boss.GetRaidStatus(raidBossId);
        // The banner comes from the first raid_team entry, not from the boss status, and is queued
        // for download before the sprite is created.
        int[] banner_ids = { ldb_raid_boss.raid_team[0].raid_popup_banner_id };
        BannerManager.Instance.StartDownload(banner_ids);
        BannerManager.Instance.CreateBannerSprite(ldb_raid_boss.raid_team[0].raid_popup_banner_id, mainBannerRoot, Vector3.zero, Vector3.zero);

        teamNameLabel.text = status.team_name + " Lv." + status.level;
        Vector3 local_scale = teamNameLabel.transform.localScale;
        // Scales the name down horizontally when it is wider than 356, by 356 divided by the
        // current width.
        if (356f < local_scale.x * teamNameLabel.relativeSize.x)
        {
            float rate = 356f / (local_scale.x * teamNameLabel.relativeSize.x);
            local_scale.x *= rate;
            teamNameLabel.transform.localScale = local_scale;
        }

        // Fraction of DP left; for example, 3000 of 12000 gives 0.25. The label shows the raw
        // current value.
        dpSlider.sliderValue = (float)status.dp_current / (float)status.dp_max;
        dpLabel.text = status.dp_current.ToString();

        switch (status.attribute)
        {
            case LdbGame.Attribute.POWER:
                attributeSprite.spriteName = "text_POW";
                break;
            case LdbGame.Attribute.SPEED:
                attributeSprite.spriteName = "text_SPE";
                break;
            case LdbGame.Attribute.TECHNIQUE:
                attributeSprite.spriteName = "text_TCH";
                break;
            // Other attributes keep the prefab's sprite, which is still made pixel perfect.
            default:
                break;
        }
        attributeSprite.MakePixelPerfect();

        LoadABEmblem.Instance.CreateEmblem(emblem, status.emblem);
        LoadABEmblem.Instance.UnloadAssetBundle();

        GameObject obj = NGUITools.AddChild(playerIconRoot, playerIconPrefab);
        obj.GetComponent<PlayerIconBase>().Init(status.keyman_player_id, false, false, 0f, true, false, false, false, -1, -1, true);

        // プレイヤー情報を表示するためのコンポーネント
        PlayerIconMessage msg = obj.AddComponent<PlayerIconMessage>();
        msg.target = this.gameObject;
        // This string must match the private TouchPlayerIcon below.
        msg.functionName = "TouchPlayerIcon";
        msg.Init(status.keyman_player_id);

        // アイコンクリック用Collider
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(90, 90, 1);


        // チュートリアル開始
        TutorialManager.AddMethodOnClick(ShowRivalClubOwner);
        TutorialManager.AddMethodOnClick(Finalize);
        TutorialManager.StartTutorial();
    }


    // キーマンを教えてチュートリアル開始
    private void ShowRivalClubOwner()
    {
        DisableBackButton();

        LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowRivalClubOwner("event_EF_RIVALCLUB_kantoku_03", ldb_message.GetMessage(523));
    }

    private void Finalize()
    {
        // Undoes the DisableBackButton from ShowRivalClubOwner.
        TutorialManager.FinalizeTutorialNotUpdateFlag();
        EnableBackButton();
    }

    private void TouchVersusButton()
    {
        if (IsClosing) { return; }
        ChangeSequence("ui_event_raid_boss_top_pre", false);
    }

    // プレイヤー詳細ポップアップを開く
    private void TouchPlayerIcon(long playerMasterId)
    {
        if (IsClosing) { return; }
        // The detail opens 5 units in front of this popup in z, showing the keyman as another
        // player (OTHER).
        GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
            "ui_popup_player_detail",
            new Vector3(0f, 0f, this.transform.localPosition.z - 5f),
            this
            );
        obj.GetComponent<seq_player_detail_popup>().Init(
            playerMasterId,
            UI_PDP_ButtonsController.MODE.ONE_BUTTON,
            seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
            this.transform.localPosition.z - 5f,
            null
            );
    }
}
