/*
 * Banner for picking a rental player in a friend event. Initialize casts the banner data to a
 * rental player record and fills the name, icon, level, title and keyman skill from it and the
 * player master table. A touch stores the choice in the user table and forwards TouchBanner to
 * targetObject.
 */
using UnityEngine;

public class RentalPlayerFriendEventSelectBanner : Banner
{
    private LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER rentalPlayerInformation;

    [SerializeField]
    private UILabel playerName;
    [SerializeField]
    private UILabel titleName;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UILabel keymanSkill;
    [SerializeField]
    private PlayerIconSettings playerIcon;

    //--------------------------------
    // Methods implemented in superclass
    //--------------------------------

    protected override void Initialize(object information)
    {
        // Initialize must receive a RENTAL_PLAYER record; any other object fails this cast.
        this.rentalPlayerInformation = (LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER)information;

        SetPlayerName();
        SetPlayerId();
        SetLevel();
        SetTitle();
        SetKeymanSkill();
        SetBanIcon();
    }

    //-------------------------
    // private method
    //-------------------------

    private void SetPlayerName()
    {
        PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(rentalPlayerInformation.mst_id);
        playerName.text = asset.name_l;
    }

    private void SetPlayerId()
    {
        // The local playerIcon is the RentalPlayerIcon under Player/Collider, distinct from the
        // serialized PlayerIconSettings field reached through this.
        RentalPlayerIcon playerIcon = transform.Find("Player").Find("Collider").GetComponent<RentalPlayerIcon>();

        this.playerIcon.player_id = rentalPlayerInformation.mst_id;
        this.playerIcon.is_master_id = true;
        this.playerIcon.message_receiver = playerIcon.gameObject;
        // Clicks go to RentalPlayerIcon.OnClickPlayerIcon2, which asks the friend event selection
        // screen to show the player's details.
        this.playerIcon.click_message_receiver_func_name = "OnClickPlayerIcon2";
        this.playerIcon.collider_z = -3.0f;

        // The click receiver keeps the management id, while the icon settings use the master id.
        playerIcon.playerId = rentalPlayerInformation.mng_id;
    }

    private void SetKeymanSkill()
    {
        // -1 means the player has no keyman skill, and the label is then left as it was.
        if(rentalPlayerInformation.keyman_skill_id == -1)
            return;

        LdbSkillMaster skill_table = LDBManager.Instance.GetTable<LdbSkillMaster>();
        string skill_name = skill_table.GetSkill(rentalPlayerInformation.keyman_skill_id).name;
        this.keymanSkill.text = skill_name;

        UILabel level = transform.Find("Information").Find("Level").GetComponent<UILabel>();

        // The width is the gap from the Level label's right edge (its x plus scale times relative
        // width) to the skill label's x; e.g. skill at 300 and level at 100 with scale 20 and
        // relative width 5 gives 300 − 200 = 100.
        UI_PDP_Utils.SetUILabelWidth(this.keymanSkill, (this.keymanSkill.transform.localPosition.x - (level.transform.localPosition.x + (level.transform.localScale.x * level.relativeSize.x))));
    }

    private void SetLevel()
    {
        level.text = "Lv. " + rentalPlayerInformation.level;
    }

    private void SetTitle()
    {
        PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(rentalPlayerInformation.mst_id);

        titleName.text = asset.title;
        // Caps the title label at 420 units wide.
        UI_PDP_Utils.SetUILabelWidth(titleName.GetComponent<UILabel>(), 420);
    }

    private void SetBanIcon()
    {
    }

    protected override void TouchBanner()
    {
        // Touches during a sequence change are ignored, so nothing is stored and no message is
        // sent mid-transition.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        // Stores user id -1 together with the player's management and master ids before
        // targetObject is notified.
        LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1;
        LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = rentalPlayerInformation.mng_id;
        LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = rentalPlayerInformation.mst_id;


        targetObject.SendMessage("TouchBanner");
    }
}
