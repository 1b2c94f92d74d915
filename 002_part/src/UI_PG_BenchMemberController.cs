using UnityEngine;

public class UI_PG_BenchMemberController : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Receives the rental player id. The body is empty, so the id is not shown anywhere yet.
	/// </summary>
	public void Init(long player_id){
	}
}
