/*
 * Fills the status banner's three value labels with deck totals, summing field players, bench and
 * head coach for cost, offence and defence. Awake finds the labels by child path. Init, run from
 * Start, writes them and skips any label that is null.
 */
using UnityEngine;

public class StatusBanner : MonoBehaviour {
	
	UILabel label_offence = null;
	UILabel label_defence = null;
	UILabel label_cost = null;


	void Awake()
	{
		GameObject go = null;

		Transform t = transform.Find("Grid/03_Cost/Value");
		if(null != t)
		{
			go = t.gameObject;
		}
		if(null != go)
		{
			label_cost = go.GetComponent<UILabel>();
		}

		t = transform.Find("Grid/02_Diffence/Value");
		if(null != t)
		{
			go = t.gameObject;
		}
		if(null != go)
		{
			label_defence = go.GetComponent<UILabel>();
		}

		t = transform.Find("Grid/01_Offence/Value");
		if(null != t)
		{
			go = t.gameObject;
		}
		if(null != go)
		{
			label_offence = go.GetComponent<UILabel>();
		}
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}


	/// <summary>
	/// Public, so it can be run again to refresh the totals; Start runs it once.
	/// </summary>
	public void Init()
	{
		// コストを取得
		if(null != label_cost)
		{
			int cost = UI_get_comm_datas.GetTotalCostMyDeck();		// 試合使用コスト
			int cost_bench = UI_get_comm_datas.GetBenchTotalCostMyDeck();
			cost += cost_bench;
			cost += UI_get_comm_datas.GetHeadCoachCostMyDeck();

			// Shown as used/max: 120 used against a maximum of 150 plus a bonus of 10 reads
			// 120/160.
			label_cost.text = System.Convert.ToInt32( cost ).ToString( "D" );
			label_cost.text += "/";

			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			int cost_max = user.Formation_cost_max;
			cost_max += UI_get_comm_datas.GetBonusCostMyDeck();
			label_cost.text += cost_max.ToString("D");
		}

		// 攻撃力を取得
		if(null != label_offence)
		{
			int offence = UI_get_comm_datas.GetTotalOffenceMyDeck();
			int offence_bench = UI_get_comm_datas.GetBenchTotalOffenceMyDeck();
			offence += offence_bench;
			offence += UI_get_comm_datas.GetCoachOffenceMyDeck();

			label_offence.text = System.Convert.ToInt32( offence ).ToString( "D" );
		}

		// 守備力を取得
		if(null != label_defence)
		{
			int defence = UI_get_comm_datas.GetTotalDefenceMyDeck();
            int defence_bench = UI_get_comm_datas.GetBenchTotalDefenceMyDeck();
            defence += defence_bench;
            defence += UI_get_comm_datas.GetCoachDiffenceMyDeck();

			label_defence.text = System.Convert.ToInt32( defence ).ToString( "D" );
		}
	}
}
