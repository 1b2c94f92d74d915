/*
 * Keeps the attached UIRoot at fixed size every frame, in edit mode too, and raises its height
 * when the manual aspect is wider than the reference.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour
{
    private UIRoot uiRoot_;
    public int manualWidth = 1280;
    public int manualHeight = 720;

    /// <summary>
    /// The reference height divided by the root's current height, or 1 when there is no UIRoot.
    /// </summary>
    public float ratio
    {
        get
        {
            if (!uiRoot_)
            {
                return 1;
            }
            return (float)UiConfig.SCREEN_HEIGHT_I5 / uiRoot_.manualHeight;
        }
    }
    // Use this for initialization
    void Awake()
    {
        uiRoot_ = GetComponent<UIRoot>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!uiRoot_ || manualWidth <= 0 || manualHeight <= 0)
        {
            return;
        }

        ///////////////////////////////////////
        // UIRootの調整
        int newHeight = manualHeight;
        // h1 above 1 means the manual size is wider than the reference screen; an h1 of 1.25 turns
        // a height of 720 into 900.
        float h1 = ((float)UiConfig.SCREEN_HEIGHT_I5 * (float)manualWidth) / ((float)UiConfig.SCREEN_WIDTH * (float)manualHeight);

        if (h1 > 1.0f)
        {
            newHeight = (int)((float)newHeight * h1);
        }

        if (uiRoot_.scalingStyle != UIRoot.Scaling.FixedSize)
        {
            uiRoot_.scalingStyle = UIRoot.Scaling.FixedSize;
        }

        // Values are written only when they differ, so a frame with nothing to change leaves the
        // root untouched.
        if (uiRoot_.manualHeight != newHeight)
        {
            uiRoot_.manualHeight = newHeight;
        }

        if (uiRoot_.minimumHeight > 1)
        {
            uiRoot_.minimumHeight = 1;
        }

        if (uiRoot_.maximumHeight < int.MaxValue)
        {
            uiRoot_.maximumHeight = int.MaxValue;
        }
    }
}
