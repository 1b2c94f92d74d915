/*
 * Sets the caption, and for rarity the star sprite, of a button that sums up a whole
 * selection-status array. For RARE the sprite and caption come from the first SELECT, UP or DOWN
 * entry. For GENRE kinds the caption comes from the first SELECT or UP entry. CONDITION kinds ask
 * PlayerSorter for a name, chosen by _option. A non-empty _force_set_title replaces any looked-up
 * caption, and fallbacks cover the case where nothing is selected.
 */
using UnityEngine;

public class UI_PSS_Button_Label_Manager : SeqPopup 
{
	public UILabel ButtonLabel;
	public UISprite RareSprite;

	//下記文字列配列の[n,0]は1回目押下時　[n,1]は2回目押下時
	private string [,] genre_title = new string [,]{
		{"OF▼","OF▲"}, //0
		{"DF▼","DF▲"}, //1
		{"選手名▲","選手名▼"}, //2
		{"コスト▼","コスト▲"}, //3
		{"限界突破▼","限界突破▲"}, //4
		{"レアリティ▼","レアリティ▲"}, //5
		{"レベル▼","レベル▲"}, //6
		{"所持スキル▲","所持スキル▼"}, //7
		{"入手順▼","入手順▲"}, //8
		{"留学回数▼","留学回数▲"}, //9
		{"国籍▲","国籍▼"}, //10
		{"所属チーム▲","所属チーム▼"}, //11
		{"チームカラー▲","チームカラー▼"}, //12
		{"獲得ボーナス▼","獲得ボーナス▲"}, //13
		{"スキル名称▲","スキル名称▼"}, //14
	};

	//下記文字列配列の[n,0]はn以上　[n,1]はn以下　[n,2]はnのみ
	private string[,] rare_title = new string[,] {
		{ "★1以上", "★1以下", "★1のみ" },
		{ "★2以上", "★2以下", "★2のみ" },
		{ "★3以上", "★3以下", "★3のみ" },
		{ "★4以上", "★4以下", "★4のみ" },
		{ "★5以上", "★5以下", "★5のみ" },
		{ "★6以上", "★6以下", "★6のみ" },
		{ "★7以上", "★7以下", "★7のみ" },
	};

	//下記配列の[n]は★n+1のアイコン
	private string[] rare_sprite = new string[] {
		"icon_rarelity_S_1", 
		"icon_rarelity_S_2", 
		"icon_rarelity_S_3", 
		"icon_rarelity_S_4", 
		"icon_rarelity_S_5", 
		"icon_rarelity_S_6", 
		"icon_rarelity_S_7", 
	};

	//ボタンのラベルを変えたいときに使う
	public void SetButtonLabel(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int[] _stat, int _option = 0, string _force_set_title = null)
	{
		string title = string.Empty;
		string sp_name = string.Empty;
		switch(_kind)
		{
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE:
			for(int i=0 ; i < _stat.Length; i++)
			{
				// Any positive entry sets the sprite, but only SELECT, UP or DOWN stop the loop,
				// so a positive entry with another value can have its sprite replaced by a later
				// entry.
				if(_stat[i] > 0)
				{
					sp_name = rare_sprite[i];
					if (_stat[i] == (int)LdbMyPlayer.E_PLAYER_SELECTION_STATUS.SELECT)
					{
						title = string.IsNullOrEmpty(_force_set_title) ? rare_title[i ,0] : _force_set_title;
						break;
					}else if(_stat[i] == (int)LdbMyPlayer.E_PLAYER_SELECTION_STATUS.UP){
						title = string.IsNullOrEmpty(_force_set_title) ? rare_title[i ,1] : _force_set_title;
						break;
					}else if(_stat[i] == (int)LdbMyPlayer.E_PLAYER_SELECTION_STATUS.DOWN){
						title = string.IsNullOrEmpty(_force_set_title) ? rare_title[i ,2] : _force_set_title;
						break;
					}
				}
			}
			if (title == string.Empty && !string.IsNullOrEmpty(_force_set_title))
			{
				title = _force_set_title;
			}
			// With nothing positive and no forced title the button reads "ALL" with the star_blank
			// sprite. If a sprite was set but no caption matched, the caption stays empty.
			if (title == string.Empty && sp_name == string.Empty)
			{
				title = "ALL";
				sp_name = "star_blank";
			}
			ButtonLabel.text = title;
			RareSprite.spriteName = sp_name;
			break;

		// Column 0 is used for SELECT and column 1 for UP; e.g. _stat[2] equal to UP gives "選手名▼".
		// DOWN is not looked for in genre rows.
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1:
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2:
			for(int i=0 ; i < _stat.Length; i++)
			{
				if(_stat[i] == (int)LdbMyPlayer.E_PLAYER_SELECTION_STATUS.SELECT)
				{
					title = string.IsNullOrEmpty(_force_set_title) ? genre_title[i ,0] : _force_set_title;
					break;
				}else if(_stat[i] == (int)LdbMyPlayer.E_PLAYER_SELECTION_STATUS.UP){
					title = string.IsNullOrEmpty(_force_set_title) ? genre_title[i ,1] : _force_set_title;
					break;
				}
			}
			if (title == string.Empty && !string.IsNullOrEmpty(_force_set_title))
			{
				title = _force_set_title;
			}
			if (title == string.Empty)
			{
				// When no entry is SELECT or UP and no title is forced, the caption reads "なし".
				title = "なし";
			}
			ButtonLabel.text = title;	
			break;
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1:
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2:
			// Option 1 shows the condition name with an "ALL" fallback, and option 2 shows the
			// detail name. Any other option leaves the label unchanged.
			if (_option == 1)
			{
				title = string.IsNullOrEmpty(_force_set_title) ? PlayerSorter.GetConditionName(_stat) : _force_set_title;
				if (title == string.Empty)
				{
					title = "ALL";
				}
				ButtonLabel.text = title;
			}else if(_option == 2 ){
				title = string.IsNullOrEmpty(_force_set_title) ? PlayerSorter.GetConditionDetailName(_stat , true) : _force_set_title;
				if(title == string.Empty){
					title = "";
				}

				ButtonLabel.text = title;
			}
			break;
		}
	}
}
