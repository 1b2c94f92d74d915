using UnityEngine;

/// <summary>
/// Fills the attached UILabel with a fixed stage name.
/// </summary>
public class ResultLoseStageName : MonoBehaviour {
	
	private string stageName;
	private UILabel label;
	
	// Use this for initialization
	void Awake() {
		
		stageName = "アジアの大砲(負けた試合)";
		
		label = gameObject.GetComponent<UILabel>();
		label.text = stageName;
		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
