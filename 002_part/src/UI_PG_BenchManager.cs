using UnityEngine;

public class UI_PG_BenchManager : MonoBehaviour {
   	private		GameObject			go_member;
	private		UI_PG_BenchMemberManager	member;

    // Use this for initialization
    void Awake(){
	
		// 名前からオブジェクトを探す
		Transform tf_member = transform.Find("Members");

		// 名前からオブジェクトを取ってこれた？
		if (null != tf_member) {
			// Each lookup is null-checked, so a missing "Members" child leaves member null and
			// Init then does nothing.
			go_member = tf_member.gameObject;
		}
		
		// 名前からオブジェクトを取ってこれた？
		if (null != go_member) {
			member = go_member.GetComponent<UI_PG_BenchMemberManager>();
		}
		
	}
    /// <summary>
    /// Init runs in Start so that every child's Awake has already cached its controllers.
    /// </summary>
    void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// 外部のマネージャーから必要データを参照してこのクラスの情報を初期化します。
	/// </summary>
	public void Init(){
	
		if (null != member) {
			member.Init();
		}
	}
}
