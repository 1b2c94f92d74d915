/*
 * Fills a 3 by 3 grid of bonus icons for a panel gacha. Init clears the Grid child cached in
 * Awake, then creates one BonusIcon per item at the cell given by its outlet_id. Any item whose
 * outlet has no entry in probabilitys gets a stamp.
 */
using UnityEngine;

/// <summary>
/// ガチャのパネル状態の全体.
/// </summary>
public class Gacha_Panel_Info:MonoBehaviour {
	private GameObject grid;

	void Awake(){
		grid = transform.Find("Grid").gameObject;
    }

	public void Init(
        LdbGacha.Gacha.PANEL_GACHA.ITEM[] items, 
        LdbGacha.Gacha.PANEL_GACHA.PROBABILITY[] probabilitys,
        BonusIcon.OnTouchBonusIcon onClick
    ) {
		//子孫の削除.
		foreach(Transform tra in grid.transform){
			// Destroy takes effect at the end of the frame, so the old icons coexist with the new
			// ones until then.
			Destroy(tra.gameObject);
		}

		// Exactly nine items are read, so items needs at least nine entries.
		for(int i = 0; i < 9; ++i){
			LdbGacha.Gacha.PANEL_GACHA.ITEM item = items[i];

			Vector3 scale = Vector3.zero;
			// scale holds a local position. Outlets 1 to 9 fill rows left to right, 110 apart: x
			// is -10, 100 or 210 and y is 0, -110 or -220, so outlet 5 lands at (100, -110, -1).
			// Any other id stays at (0, 0, -1).
			scale.z = -1f;
			switch((int)item.outlet_id){
			case 1:
				scale.x = -10f;
				scale.y = 0f;
				break;
			case 2:
				scale.x = 100f;
				scale.y = 0f;
				break;
			case 3:
				scale.x = 210f;
				scale.y = 0f;
				break;
			case 4:
				scale.x = -10f;
				scale.y = -110f;
				break;
			case 5:
				scale.x = 100f;
				scale.y = -110f;
				break;
			case 6:
				scale.x = 210f;
				scale.y = -110f;
				break;
			case 7:
				scale.x = -10f;
				scale.y = -220f;
				break;
			case 8:
				scale.x = 100f;
				scale.y = -220f;
				break;
			case 9:
				scale.x = 210f;
				scale.y = -220f;
				break;
			default:break;
			}

			GameObject ins = NGUITools.AddChild(grid, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
            BonusIcon icon = ins.GetComponent<BonusIcon>();
            LdbUser.BonusData bonus = default(LdbUser.BonusData);
            bonus.type = item.type;
            bonus.param = item.param;
            bonus.name = item.name;
            bonus.num = item.num;
            icon.Init(bonus, PlayerIconManager.E_ICON_TYPE.A_NP, onClick, null, true);

			// Sets the priority only when the icon has a PlayerIconBase child.
			if (icon.GetComponentInChildren<PlayerIconBase>()) icon.GetComponentInChildren<PlayerIconBase>().SetPriority(5f);

            bool find = false;
			// find ends true if any probability entry shares the item's outlet; duplicate entries
			// change nothing.
			for(int j=0; j<probabilitys.Length; ++j){
				if(item.outlet_id == probabilitys[j].outlet_id){
					find = true;
				}
			}
            if (!find)
            {
				icon.ShowGetStamp(-10);
                // プレイヤーアイコンならば、反射表示を停止.
                if (icon.IsPlayerIcon) icon.transform.Find("PlayerIconTypeA_NoPanel(Clone)/Panel_Bk/Scaler/Reflection").gameObject.SetActive(false);
			}

			ins.transform.localPosition = scale;
		}
	}
}
