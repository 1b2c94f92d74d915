/*
 * Yes/no popup that can also show a current-cost and max-cost row, plus a cost message.
 */
using UnityEngine;

public class ui_popup_out_of_regulation : YesNoButtonPopup
{
    public GameObject costContent;
    public GameObject costMessage;
    public UILabel currentCost;
    public UILabel maxCost;

    public void SetCost(int _currentCost, int _maxCost, bool _isRepresent)
    {
        costContent.SetActive(true);
        currentCost.text = _currentCost.ToString();
        maxCost.text = "/" + _maxCost.ToString();     
        // Inserted at index 2 of the layout list, and the message at index 3, so the list must
        // already hold at least two entries. The caller must resize the popup.
        this.gameObject.GetComponent<ResizePopup>().contents.Insert(2, costContent.transform);

        if (_isRepresent == false)
        {
            this.costMessage.SetActive(true);
            this.gameObject.GetComponent<ResizePopup>().contents.Insert(3, this.costMessage.transform);
        }
    }
}
