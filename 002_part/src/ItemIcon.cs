/*
 * Drives a reusable item icon prefab. Awake finds the icon, name label, plate, inner background,
 * skill sprite and background root by fixed child names, and the setters change their sprite
 * names, visibility, colour or scale. The private setters can be invoked by name through
 * SendMessage, and the public ones are called directly. The type-based setters pick a sprite name,
 * re-enable the icon sprite, size its transform to the atlas entry's inner rectangle and then call
 * MakePixelPerfect.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour {

	private GameObject item;			// アイコン
	private UILabel itemName;			// アイテム名
	private UISprite bonusStatus;		// バーと達成の状態を表示するスプライト
	private UISprite baseInnerSprite;	// アイコンの背景スプライト(背景色付き)
	private UISprite tacticalSkillSprite;	// スキルアイコンのスプライト
	
	private GameObject baseRoot;		// 背景のROOTオブジェクト

	void Awake()
	{
		// Children named Icon, Label, TacticalSkill and Panel_Bk (holding Sprite_Plate and
		// Sprite_Inner) are required. If one is missing, Find returns null and the lookup throws
		// here.
		item = transform.Find("Icon").gameObject;
		itemName = transform.Find("Label").GetComponent<UILabel>();
		bonusStatus = transform.Find("Panel_Bk").Find("Sprite_Plate").GetComponent<UISprite>();
		baseInnerSprite = transform.Find("Panel_Bk").Find("Sprite_Inner").GetComponent<UISprite>();
		tacticalSkillSprite = transform.Find("TacticalSkill").GetComponent<UISprite>();
		baseRoot = transform.Find("Panel_Bk").gameObject;
	}

	public void SetMoneyIcon( int winTimes, int amount )
	{		
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.spriteName = "icon_money_L";			// スプライト名を決める
		// winTimes outside 1 to 3 falls back to 1. For example, 2 gives icon_money_L_2win, while 1
		// or 7 gives plain icon_money_L.
		if (winTimes < 1 || 3 < winTimes) {
			winTimes = 1; 
		}
		if(winTimes > 1){
			sprite.spriteName += "_" + winTimes + "win";
		}
		sprite.enabled = true;
		// The transform takes the chosen atlas entry's inner width and height before
		// MakePixelPerfect, the same sizing step SetIcon and SetIconOfSetItem use.
		float width = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		item.transform.localScale = new Vector3(width, height, 1f);
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Maps an item type code to a sprite name. The chain is not in numeric order, and any unlisted
	/// code falls through to the gacha ticket sprite. That includes 0, 6, 7, 35 and the set-item
	/// codes 2001 to 2006.
	/// </summary>
	void SetIcon( int type )		// アイコンの状態を渡させる
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		string spriteName  = string.Empty;			// スプライト名を決める
		
		if( type == -1 )
			spriteName = "PL_icon_bonus_none";
		else if( type == -2 )
		{	
			spriteName = "PL_icon_bonus_secret";
		}

		else if( type == 1 )
			spriteName = "icon_GB_L";

		else if( type == 2 )
			spriteName = "PL_icon_img_bottle";

		else if( type == 3 )
			spriteName = "PL_icon_img_ticket_continue";
		else if( type == 4 )
			spriteName = "PL_icon_img_ticket_stock+";
		else if( type == 22 )
			spriteName = "PL_icon_img_ticket_loungestock+";
		else if( type == 5 )
			spriteName = "PL_icon_img_ticket_friend+";
		else if( type == 8 )
			spriteName = "PL_icon_img_bp-bottle";
		else if( type == 9 )
			spriteName = "PL_icon_img_cp-bottle";
		else if( type == 10 )
			spriteName = "PL_icon_img_medal03";
		else if( type == 11 )
			spriteName = "PL_icon_img_ticket_pratinum";
		else if( type == 12 )
			spriteName = "PL_icon_img_ticket_special";
		else if( type == 13 )
			spriteName = "PL_icon_img_ticket_red";
		else if( type == 14 )
			spriteName = "PL_icon_img_ticket_purple";
		// B.A 2.0で白箱(素材箱)が正式に追加されたのでアイコンを白箱に変更
		else if( type == 23 )
			spriteName = "PL_icon_img_box02";
		else if( type == 24 )
			spriteName = "PL_icon_img_box01";
		else if( type == 25 )
			spriteName = "PL_icon_img_key01";
		else if( type == 15 )
			spriteName = "PL_icon_img_ticket_pleminum";
		else if( type == 16 )
			spriteName = "icon_study-abroad_ticket";
		else if( type == 17 )
			spriteName = "PL_icon_img_ticket_event";
		else if( type == 18 )
			spriteName = "PL_icon_img_raremedal03";
		else if( type == 19 )
			spriteName = "PL_icon_img_ticket_rainbow";
		else if( type == 20 )
			spriteName = "PL_icon_img_ticket_green";
		else if( type == 21 )
			spriteName = "icon_study-abroad_ticket_special";
		// 2014/9 クラブメダル画像更新
		else if( type == 26 )
			spriteName = "PL_icon_img_badge03";
		else if( type == 27 )
			spriteName = "PL_icon_img_badge02";
		else if( type == 28 )
			spriteName = "PL_icon_img_badge01";
		else if( type == 1000 )
			spriteName = "icon_regular_pass";
		else if( type == 1001 )
			spriteName = "icon_gold_pass";
		else if( type == 29 )
			spriteName = "PL_icon_img_ticket_hukubiki";
		else if( type == 30 )
			spriteName = "PL_icon_img_ticket_collaboevent";
		else if( type == 31 )
			spriteName = "PL_icon_img_ticket_private";
		else if( type == 32 )
			spriteName = "PL_icon_img_ticket_hyper";
		else if( type == 33 )
			spriteName = "PL_icon_img_ticket_ultra";
		else if( type == 34 )
			spriteName = "PL_icon_img_ticket_crystal";
		else if( type == 2000 )
			spriteName = "PL_icon_img_missanga";
		else // ガシャチケットの初期画像
			spriteName = "PL_icon_img_ticket_gacha";
		
		sprite.spriteName = spriteName;		//スプライトを挿入
		sprite.enabled = true;				// 　強制的に enabled に戻す
		float width = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		item.transform.localScale = new Vector3(width, height, 1f);
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Works like SetIcon for set-item codes. 2001 to 2006 alternate _n and _s variants of sets 01
	/// to 03, and other codes get the gacha ticket sprite.
	/// </summary>
	void SetIconOfSetItem(int type)
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		string spriteName  = string.Empty;			// スプライト名を決める

		if( type == 2001 )
			spriteName = "PL_icon_img_set01_n";
		else if( type == 2002 )
			spriteName = "PL_icon_img_set01_s";
		else if( type == 2003 )
			spriteName = "PL_icon_img_set02_n";
		else if( type == 2004 )
			spriteName = "PL_icon_img_set02_s";
		else if( type == 2005 )
			spriteName = "PL_icon_img_set03_n";
		else if( type == 2006 )
			spriteName = "PL_icon_img_set03_s";
		else 
			spriteName = "PL_icon_img_ticket_gacha";
		
		sprite.spriteName = spriteName;		//スプライトを挿入
		sprite.enabled = true;				// 　強制的に enabled に戻す
		float width = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		item.transform.localScale = new Vector3(width, height, 1f);
		sprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Only an exact empty string hides the plate and leaves the name label alone; null does not
	/// match it. Any other value shows the plate and hides the name. Only comp and clear change the
	/// plate sprite, so other strings keep whichever sprite it already had.
	/// </summary>
	void SetBonusStatus( string status )
	{
		// バーと達成スプライトが渡されなければ虚空を出して終わり
		if(	status == string.Empty ){
			bonusStatus.enabled = false;
			return;
		}
		
		bonusStatus.enabled = true;
		itemName.enabled = false;
		
		if( status == "comp")
			bonusStatus.spriteName = "PL_icon_bar_compB";
		
		else if( status == "clear")
			bonusStatus.spriteName = "PL_icon_bar_clearB";
	}

	/// <summary>
	/// Counts below 1 return without touching the ItemNum child, so an earlier number stays
	/// visible. Counts of 1 or more are forwarded by SendMessage, and a missing ItemNum child
	/// throws at Find.
	/// </summary>
	void SetNumber( int num ){
		
		// 数字が１以下であれば虚空を出して終わり
		if( num < 1 ){
			return;			
		}
		transform.Find("ItemNum").gameObject.SendMessage("SetNumber",num);
	}

	/// <summary>
	/// This setter and the fixed-name setters below only enable the sprite, name it and call
	/// MakePixelPerfect. They do not first scale the transform to the atlas inner size.
	/// </summary>
	void SetFriendPoionIcon()
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "PL_icon_img_fp";
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// ミニ箱のベース背景のスプライトカラーを設定.
	/// set an item base color.
	/// </summary>
	/// <param name="color">Color.</param>
	public void SetInnerColor(Color color)
	{
		// Only the inner background is tinted; the plate keeps its colour.
		this.baseInnerSprite.color = color;
	}

	/// <summary>
	/// スキルアイコンのスプライトをセット.
	/// set tactical skill icon sprite.
	/// </summary>
	/// <param name="icon_id">icon id.</param>
	public void SetTacticalSkillIcon(int icon_id) 
	{
		// The id is zero-padded to at least two digits: 7 gives s_skill_icon_07 and 123 gives
		// s_skill_icon_123.
		tacticalSkillSprite.spriteName = string.Format("s_skill_icon_{0:D2}", icon_id);
		tacticalSkillSprite.enabled = true;
		tacticalSkillSprite.MakePixelPerfect();
	}

	public void SetTacticalSkillSlotIcon() 
	{
		tacticalSkillSprite.spriteName = "icon_s_skill_slot";
		tacticalSkillSprite.enabled = true;
		tacticalSkillSprite.MakePixelPerfect();
	}

	// クラブEXPアイコン.
	public void SetExpIcon() 
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "icon_club_exp";
		sprite.MakePixelPerfect();
	}

	// 加算装備（ユニフォーム）アイコン.
	public void SetUniformIcon() 
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "PL_icon_img_ex_uniform";
		sprite.MakePixelPerfect();
	}

	// 加算装備（エンブレム）アイコン.
	public void SetEmblemIcon() 
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "PL_icon_img_ex_emblem";
		sprite.MakePixelPerfect();
	}

	// GB割引券アイコン.
	public void SetGbPassIcon() 
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "PL_icon_gacha_waribiki_pass_s";
		sprite.MakePixelPerfect();
	}
	
	// クラブ対抗戦順位ポイントアイコン
	public void SetRankingPointIcon() 
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "icon_crownmatch_rp";
		sprite.MakePixelPerfect();
	}
	
	// SECRET表示アイコン
	public void SetSecretIcon()
	{
		UISprite sprite = item.GetComponent<UISprite>();		// スプライトを取得
		sprite.enabled = true;
		sprite.spriteName = "PL_icon_bonus_secret";
		sprite.MakePixelPerfect();
	}
	
	// フレーム表示を受け付ける
	public void ShowBase( bool show )
	{
		// Toggles the whole Panel_Bk subtree, including the plate and the inner background.
		baseRoot.SetActive( show );
	}
}
