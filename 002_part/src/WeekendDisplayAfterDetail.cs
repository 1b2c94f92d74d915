using UnityEngine;

public class WeekendDisplayAfterDetail : MonoBehaviour
{
	private int classNumber;
	private int classId;	
	private int dayNumber;
	
	private UILabel label;
	
	void Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start ()
	{
		// These values are fixed here and are not read from the league tables.
		classNumber = 0;
		classId = 1421;
		dayNumber = 2;
		label.text = classNumber.ToString() + "クラス-" + classId.ToString() + " " + dayNumber.ToString() + "日目";
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
