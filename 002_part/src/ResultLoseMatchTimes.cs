using UnityEngine;

/// <summary>
/// Shows a fixed lose-screen match count label.
/// </summary>
public class ResultLoseMatchTimes : MonoBehaviour {
	
	private int matchTimes;
	private UILabel label;
	
	// Use this for initialization
	void Awake() {
		
		// Always zero here, so the label always reads match 0.
		matchTimes = 0;
		
		label = gameObject.GetComponent<UILabel>();
		label.text = matchTimes.ToString() + "戦目(負けた試合)";
		
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
