using UnityEngine;

/// <summary>
/// Shows a player's name and rarity icon in a row.
/// </summary>
public class Other_Player_Data_Table : MonoBehaviour {
	public UILabel name_label;
	public UISprite sp_rarity;

	private void Awake() {
	}

	// data_tableの初期化
	// player_mst_id	: 選手のマスタid
	// name_l	: 表示する選手名
	// rarity	: 表示するレアリティ
	public void Init(int player_mst_id , string name_l , int rarity) {
		
		// レアリティ表示に応じてスプライトも設定
		// 画像サイズ(M :長い方の画像, S : 短い方の画像) 
		print("Rarity: " + rarity);
		if (null != sp_rarity) {
			// A null sprite is skipped, but name_label has no such check and must be assigned.
			sp_rarity.spriteName = UI_PDP_RealityController.GetSpriteName(rarity , 
				UI_PDP_RealityController.E_SIZE.S);
		}

		// Concatenating with "" turns a null name into empty text.
		name_label.text = "" + name_l;
	}
}
