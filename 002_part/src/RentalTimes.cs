using UnityEngine;

/// <summary>
/// This shows the rental count in red, using NGUI colour codes, and then resets the colour to
/// black.
/// </summary>
public class RentalTimes : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	    // ラベルを取得.
	    UILabel score = gameObject.GetComponent<UILabel>();
	
	    // 値をセット.
        score.text = "レンタル回数：[ff0000]" + GetRentalTimes()  + "[000000]";

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


	/// <summary>
	/// The count is the number of history rows, not a sum of any field. If the table is null, this
	/// throws.
	/// </summary>
	private int GetRentalTimes()
	{
        // レンタル回数を取得.
        int rentalTimes = LDBManager.Instance.GetTable<LdbRentalList>().Rental_history.Length;
        
		return rentalTimes;
	}

}
