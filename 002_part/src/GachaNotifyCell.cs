using UnityEngine;

/// <summary>
/// Shows one announcement. The fields are filled directly from the data, with no formatting.
/// </summary>
public class GachaNotifyCell : MonoBehaviour {

	public UILabel labelDate;
	public UILabel labelTitle;
	public UILabel labelNotice;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetTitle(string title_text)
	{
		labelTitle.text = title_text;
	}
	public void SetDate(string date_text)
	{
		labelDate.text = date_text;
	}
	public void SetNotice(string notice_text)
	{
		labelNotice.text = notice_text;
	}
}
