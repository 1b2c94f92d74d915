/*
 * Shows a count badge. Awake caches the "Number" and "BackGround" children, so SetNumber can only
 * be called after Awake has run. SetNumber then takes one of two paths. It either hides the number
 * and swaps the background sprite to "common_badge", or it sends the value to the number child and
 * shifts that child right for wider values.
 */
using UnityEngine;

public class Badge : MonoBehaviour
{
    private GameObject numberObject;
    private GameObject background;
    private void Awake()
    {
        numberObject = transform.Find("Number").gameObject;
        background = transform.Find("BackGround").gameObject;
    }

    public void SetNumber(int number, bool exclamation_mark)
    {
        if (exclamation_mark)
        {
            numberObject.SetActive(false);
            UISprite sprite = background.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = "common_badge";
                sprite.MakePixelPerfect();
            }
        }
        else
        {
            // Above 99 the DisplayNumber settings are changed first, and "ReInit" re-runs its
            // setup so those settings apply before "SetNumber" arrives.
            if (number > 99)
            {
                var display_number = numberObject.GetComponent<DisplayNumber>();

                if (null != display_number)
                {
                    display_number.keta_max = 3;

                    var size = display_number.size_scale;
                    size.x = 0.77f;
                    display_number.size_scale = size;

                    display_number.digit_interval = 10;
                }

                numberObject.SendMessage("ReInit");
            }

            numberObject.SendMessage("SetNumber", number);

            // Each offset is added to the current localPosition. For example, 150 takes the >99
            // branch and moves +8.5 on x, 15 moves +4.5, and 0 to 9 stay where they are.
            if (number > 199)
            {
                numberObject.transform.localPosition += new Vector3(9.5f, 0f, 0f);
            }
            else if (number > 99)
            {
                numberObject.transform.localPosition += new Vector3(8.5f, 0f, 0f);
            }
            else if (number > 19)
            {
                numberObject.transform.localPosition += new Vector3(6.5f, 0f, 0f);
            }
            else if (number > 9)
            {
                numberObject.transform.localPosition += new Vector3(4.5f, 0f, 0f);
            }
        }
    }
}
