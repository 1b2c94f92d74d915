/*
 * Shows a current and a pre-discount count in a bubble. While do_blink is set and the object is
 * active, the contents are visible only on even seconds of server time from LdbUser.
 */
using UnityEngine;

public class GachaDiscountFukidashiController : MonoBehaviour {

	[SerializeField]
	GachaDisplayNumber disp_num;
	[SerializeField]
	GachaDisplayNumber disp_num_before;
	[SerializeField]
	GameObject contents_root;

	public bool do_blink = false;

	// サーバ時間を取るためにLDBを使う
	LdbUser ldb_user;

	void Awake()
	{
		ldb_user = LDBManager.Instance.GetTable<LdbUser>();
	}


	void Update()
	{
		if( do_blink && gameObject.activeInHierarchy && (null!=ldb_user)){
			var _now = ldb_user.GetNow();

			// 点滅
			int _t = _now.Second;
			contents_root.SetActive( _t%2==0 );
		}
	}


	public void SetCount(int count, int count_before)
	{
		if( null != disp_num ){
			disp_num.SetNum( count );
		}

		if( null != disp_num_before ){
			disp_num_before.SetNum( count_before );
		}
	}
}
