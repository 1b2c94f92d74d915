/*
 * Shows a friend's team profile popup from the LdbFriend table. Awake creates a render texture
 * that camera3D draws into and fieldTexture displays, then fills the team, level, class, rank,
 * keyman skill and total stat labels. Start launches _load, which keeps member icons hidden until
 * the popup is open and then places each icon on the field one at a time. OnDestroy detaches and
 * releases the render texture, and touching an icon opens the player detail popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_friend_profile : OneButtonPopup
{
	private const float FIELD_TEXTURE_WIDTH = 315f;
	private const float FIELD_TEXTURE_HEIGHT = 420f;

	public Camera camera3D;
	public GameObject emblem;
	public GameObject level;
	public UILabel teamNameLabel;
	public UILabel levelNumLabel;
	public UILabel classLabel;
	public UILabel rankLabel;
	public GameObject keymanSkill;
	public UILabel skillNameLabel;
	public UILabel skillDescription;
	public UILabel offenseLabel;
	public UILabel defenseLabel;
	public UILabel costLabel;
	public UITexture fieldTexture;
	public GameObject members;
	
	private RenderTexture renderTexture;
	
	void Awake()
	{
		Vector3 textureSize = fieldTexture.transform.localScale;
		// Size comes from the UITexture's local scale truncated to whole pixels, so a 315.7 x 420
		// scale yields a 315 x 420 texture with no depth buffer.
		renderTexture = new RenderTexture((int)textureSize.x, (int)textureSize.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		fieldTexture.mainTexture = renderTexture;
		
		camera3D.targetTexture = renderTexture;
		camera3D.rect = new Rect(0f, 0f, 1f, 1f);
		
		LdbFriend table = LDBManager.Instance.GetTable<LdbFriend>();
		
		teamNameLabel.text = table.friend_detail.team_name;
		
		int levelNum = table.friend_detail.level;
		levelNumLabel.text = levelNum.ToString();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(levelNumLabel.transform.parent, levelNumLabel.transform);
		Vector3 pos = level.transform.localPosition;
		// Moves the level object left of the number by the number's measured width: a label at x
		// 100 with width 40 puts it at x 60.
		pos.x = levelNumLabel.transform.localPosition.x - b.size.x;
		level.transform.localPosition = pos;
		
		// Both labels use their current text as a format template; league_id keeps only its last
		// seven digits (123456789 becomes 3456789), and a rank of -1 prints as "--".
		classLabel.text = string.Format(classLabel.text, table.friend_detail.league_class, table.friend_detail.league_id % 10000000);
		rankLabel.text = string.Format(rankLabel.text, (table.friend_detail.league_rank == -1 ? "--" : table.friend_detail.league_rank.ToString()));
		
		foreach(LdbFriend.Friend friend in table.friend)
		{
			// Only the entry matching the detailed friend's user id sets the keyman skill; a skill
			// id of 0 hides the skill panel, while a missing master leaves it as it is.
			if (friend.user_id == table.friend_detail.user_id)
			{
				PlayerMasterAsset master = PlayerMasterManager.Instance.Get(friend.keyman_player_id);
				if (master != null)
				{
					if (master.keyman_skill_id != 0)
					{
						LdbSkillMaster skillTable = LDBManager.Instance.GetTable<LdbSkillMaster>();
						SkillMaster.Data skill = skillTable.GetSkill(master.keyman_skill_id);
						
						skillNameLabel.text = skill.name;
						skillDescription.text = skill.description;
						
						// サイズ調整
						{
							Vector3 localScale;
							
							localScale = skillNameLabel.transform.localScale;
							float rWidth = (localScale.x * skillNameLabel.relativeSize.x);
							// Labels wider than 352 (name) or 574 (description) are squeezed
							// horizontally only: a name width of 440 multiplies the x scale by
							// 0.8.
							if (352f < rWidth)
							{
								float scale = 352f / rWidth;
								localScale.x *= scale;
								skillNameLabel.transform.localScale = localScale;
							}
							
							localScale = skillDescription.transform.localScale;
							rWidth = (localScale.x * skillDescription.relativeSize.x);
							if (574f < rWidth)
							{
								float scale = 574f / rWidth;
								localScale.x *= scale;
								skillDescription.transform.localScale = localScale;
							}
						}
					}
					else
					{
						keymanSkill.SetActive(false);
					}
				}
			}
		}
		
		int tmpOffense = 0;
		int tmpDefence = 0;
		int tmpCost = 0;
		
		foreach(LdbGame.GamePlayer player in table.friend_detail.players)
		{
			// Offense and defence add base plus bonus for each player; cost counts only players
			// that have a master entry.
			tmpOffense += player.current.offense + player.bonus.offense;
			tmpDefence += player.current.defence + player.bonus.defence;
			
			PlayerMasterAsset playerMaster = PlayerMasterManager.Instance.Get(player.player_id);
			if (playerMaster != null)
			{
				tmpCost += playerMaster.formation_cost;
			}
		}
		offenseLabel.text = tmpOffense.ToString();
		defenseLabel.text = tmpDefence.ToString();
		costLabel.text = string.Format(costLabel.text, tmpCost, table.friend_detail.cost_max);
	}
	
	protected override void Start()
	{
		base.Start();
		StartCoroutine("_load");
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		fieldTexture.mainTexture = null;
		camera3D.targetTexture = null;
		// The texture is unassigned from both users before Release.
		renderTexture.Release();
	}
	
	private IEnumerator _load()
	{
		// Member icons start hidden and are shown one by one as each is placed.
		for(int i = 0; i < members.transform.GetChildCount(); ++i)
		{
			members.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		// バナーが開く直前まで待機
		while(!is_opened)
		{
			yield return null;
		}

		LdbFriend parameter = LDBManager.Instance.GetTable<LdbFriend>();
		LoadABEmblem.Instance.CreateEmblem(emblem, parameter.friend_detail.emblem_id);
		
		for(int i = 0; i < parameter.friend_detail.players.Length; ++i)
		{
			LdbGame.GamePlayer player = parameter.friend_detail.players[i];
			
			// Children are looked up by index name, so members needs children named 0, 1, 2 and so
			// on for every player.
			Transform child = members.transform.FindChild(i.ToString());
			PlayerIconB playerIcon = child.GetComponent<PlayerIconB>();
			
			playerIcon.SetFriendTeamPlayerFlag(true);
			playerIcon.Init(player.player_id, false, false, 0f, true, false, true, false);
			
			// 顔テクスチャが読み出されるまで、じーっと待つ
			while(!playerIcon.IsFaceTextureLoaded())
			{
				yield return null;
			}
			
			child.GetComponent<PlayerIconMessage>().Init(player.player_id);
			
			Vector3 playerIconPos = playerIcon.transform.localPosition;
			// field_pos is scaled by half the field size, so x = 1 lands at 157.5 and y = -1 at
			// -210; z = -i gives each icon its own depth.
			playerIconPos.x = player.field_pos.x * FIELD_TEXTURE_WIDTH * 0.5f;
			playerIconPos.y = player.field_pos.y * FIELD_TEXTURE_HEIGHT * 0.5f;
			playerIconPos.z = -i;
			playerIcon.transform.localPosition = playerIconPos;
			
			playerIcon.gameObject.SetActive(true);
		}
	}
	
	private void TouchPlayerIcon(long playerMasterId)
	{
		Debug.Log("TouchPlayerIcon(" + playerMasterId + ")");
		LdbFriend table = LDBManager.Instance.GetTable<LdbFriend>();
		
		foreach (LdbGame.GamePlayer player in table.friend_detail.players)
		{
			// Takes the first player whose master id matches the touched icon and opens the detail
			// popup for that player's managed id on top of this one.
			if (player.player_id == playerMasterId)
			{
				GameObject freindProfilePlayerDetail = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, this);
				freindProfilePlayerDetail.GetComponent<seq_player_detail_popup>().Init(player.player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND, -30f, null, string.Empty, false);
				break;
			}
		}
	}
}
