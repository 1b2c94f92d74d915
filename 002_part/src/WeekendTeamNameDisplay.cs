using UnityEngine;

public class WeekendTeamNameDisplay : MonoBehaviour
{
	private UILabel label;
	
	private string teamName;

	void Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
		// The name is fixed here and not taken from LdbUser.
		teamName = "テストチーム";
		
		label.text = teamName;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
