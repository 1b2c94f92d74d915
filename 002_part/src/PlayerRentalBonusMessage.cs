using UnityEngine;

/// <summary>
/// This hides the empty-history message whenever at least one rental exists. It stays visible when
/// the table is empty or null.
/// </summary>
public class PlayerRentalBonusMessage : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
		// レンタル履歴を取得.
		LdbRentalList.RentalHistory[] rh = LDBManager.Instance.GetTable<LdbRentalList>().Rental_history;
	
		// レンタル履歴がなかったら処理を終える.
		if(rh == null) { return ; }

		// 数があるなら.
		if(rh.Length > 0) {

			// パーツを非表示にする.
			this.gameObject.SetActive(false);

		}
	}

}
