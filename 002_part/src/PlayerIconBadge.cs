/*
 * Sets a badge's number: Awake caches the direct child named Number, and SetNumber passes the
 * value to it by SendMessage and moves it sideways by value range.
 */
using UnityEngine;

public class PlayerIconBadge : MonoBehaviour {
    private Transform tr_numberObject;
    private GameObject go_numberObject;

    private void Awake()
    {
        tr_numberObject = transform.Find("Number");
        go_numberObject = tr_numberObject.gameObject;
    }

    public void SetNumber(int number)
    {
        go_numberObject.SendMessage("SetNumber", number);

        // The x offset is 0 up to 9 (negatives included), 4.5 for 10 to 19 and 6.5 from 20 up,
        // with y and z kept, e.g. 15 gives 4.5.
        if (number > 19)
        {
            tr_numberObject.localPosition = new Vector3(6.5f, tr_numberObject.localPosition.y, tr_numberObject.localPosition.z);
        }else if (number > 9)
        {
            tr_numberObject.localPosition = new Vector3(4.5f, tr_numberObject.localPosition.y, tr_numberObject.localPosition.z);
        }else{
            tr_numberObject.localPosition = new Vector3(0, tr_numberObject.localPosition.y, tr_numberObject.localPosition.z);
        }
    }
}
