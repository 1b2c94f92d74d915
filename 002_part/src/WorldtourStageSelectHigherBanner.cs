/*
 * Sets up a higher stage banner from a world tour or cup stage record. It stores the record,
 * chooses the casts from isWorldtour, and shows a completion bonus player icon plus one player
 * icon per stock. A world tour last stage whose status is not 2 only has its Icons container
 * removed. In an item collection cup area the four player icons are hidden instead.
 */
using UnityEngine;

public class WorldtourStageSelectHigherBanner : MonoBehaviour
{
	public PlayerIconSettings compBonusPlayerIcon;
	private System.Object info;
	public bool isWorldtour = true;
    public GameObject[] playerIcons = new GameObject[4];

	private void Initialize(System.Object information)
	{
		this.info = information;
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// The && stops before the CUPStage cast for world tour records, so that cast only runs on
		// cup data.
		bool flag = !this.isWorldtour && ldbMyPage.IsCollectionArea( ( (LdbMyPage.CUPStage)this.info ).area_group_id );

		if ( this.isWorldtour == true ) {
			if ( ( (LdbMyPage.WTStage)information ).is_last_stage == true && ( (LdbMyPage.WTStage)information ).status != 2 ) {
				SetAreaChampion();
				return;
			}
		}

		if(CompBonusIsPlayer() == true)
		{
			// Only a comp bonus of type 1 keeps the CompBonus icon, and its param is used as the
			// player id; for any other type the CompBonus object is destroyed.
			compBonusPlayerIcon.player_id = (isWorldtour == false)? ((LdbMyPage.CUPStage)information).comp_bonus_param : ((LdbMyPage.WTStage)information).comp_bonus_param;
			if(flag == true)
			{
				compBonusPlayerIcon.icon_type = PlayerIconManager.E_ICON_TYPE.A;
			}
		}
		else
		{
			Destroy(transform.Find("Icons").Find("CompBonus").gameObject);
		}

		if( flag == true ) {
			for( int i = 0 ; i < 4 ; ++i ) {
				playerIcons[ i ].SetActive( false );
			}
			return;
		}

		LdbGame.Stock[] stocks = (isWorldtour == true)? ((LdbMyPage.WTStage)information).stocks : ((LdbMyPage.CUPStage)information).stocks;
		// Each stock drives the slot at its own index. A slot is shown only for a type 1 stock
		// with get_flag 1 on a stage whose status is not 3, and slots beyond the stock count keep
		// their current state.
		for(int index = 0; index < stocks.Length; index++)
		{
			LdbGame.Stock stock = stocks[index];
			if(isWorldtour == true)
			{
				LdbMyPage.WTStage stage = (LdbMyPage.WTStage)information;
				if(stock.type == 1 && stock.get_flag == 1 && stage.status != 3)
				{
					playerIcons[index].SetActive(true);
					playerIcons[index].GetComponent<PlayerIconSettings>().player_id = stock.param;
				}
				else
				{
					playerIcons[index].SetActive(false);
				}
			}
			else
			{
				LdbMyPage.CUPStage buf = (LdbMyPage.CUPStage)information;
				if(stock.type == 1 && stock.get_flag == 1 && buf.status != 3)
				{
					playerIcons[index].SetActive(true);
					playerIcons[index].GetComponent<PlayerIconSettings>().player_id = stock.param;
				}
				else
				{
					playerIcons[index].SetActive(false);
				}
			}

		}
	}

	private bool CompBonusIsGB()
	{
		int type = (isWorldtour == false)? ((LdbMyPage.CUPStage)info).comp_bonus_type : ((LdbMyPage.WTStage)info).comp_bonus_type;
		int param = (isWorldtour == false)? ((LdbMyPage.CUPStage)info).comp_bonus_param : ((LdbMyPage.WTStage)info).comp_bonus_param;

		return type == 2 && param == 1;
	}
	private bool CompBonusIsPlayer()
	{
		int type = (isWorldtour == false)? ((LdbMyPage.CUPStage)info).comp_bonus_type : ((LdbMyPage.WTStage)info).comp_bonus_type;

		return type == 1;
	}

	private void SetAreaChampion()
	{
		if(isWorldtour == false)return;

		Destroy(transform.Find("Icons").gameObject);
	}
}
