using UnityEngine;

/// <summary>
/// Fills the attached UILabel with a fixed team name.
/// </summary>
public class ResultLoseTeamName : MonoBehaviour {
	
	private string teamName;
	private UILabel label;
	
	// Use this for initialization
	void Awake() {
		
		teamName = "アジアンチーム02(負けた試合)";
		
		label = gameObject.GetComponent<UILabel>();
		label.text = teamName;
		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
