/*
 * Finds the numbered bench slot children when awakened and, on Init, hands each slot controller a
 * rental player id. Awake has to run before Init, or the member array stays empty and Init does
 * nothing.
 */
using UnityEngine;

public class UI_PG_BenchMemberManager : MonoBehaviour {

	private	const int						bench_member_count = 1;

	private	GameObject[]					go_member		= new GameObject[bench_member_count];
	private	UI_PG_BenchMemberController[]	member			= new UI_PG_BenchMemberController[bench_member_count];

    // Use this for initialization
    void Awake(){

		for (int i = 0; i < bench_member_count; i++) {

			// 名前からオブジェクトを探す
			Transform tf_member = transform.Find((i + 1).ToString("D2"));

			// 名前からオブジェクトを取ってこれた？
			if (null != tf_member) {
				go_member[i] = tf_member.gameObject;
			}
			
			// 名前からオブジェクトを取ってこれた？
			if (null != go_member[i]) {
				member[i] = go_member[i].GetComponent<UI_PG_BenchMemberController>();
			}
		}
		
	}

	// Use this for initialization
	void Start () {
	}
	
    void Update(){
	}

	public void Init(){
	
		for ( int i = 0; i < bench_member_count; i++ ) {
			long player_id = UI_get_comm_datas.GetRentalPlayerId(false);
			if (null != member[i]) {
				member[i].Init( player_id ); 
			}
		}
	
	}
}
