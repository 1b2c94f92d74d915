/*
 * Shows one page of a three-page tutorial popup, reparented under the TutorialCamera object.
 * SetLayout picks the page image and its vertical offset, and shows the Isee button on page 3 and
 * NextButton on the other pages. A tap closes the popup once and sends AfterPopup to
 * ui_mypage(Clone).
 */
using UnityEngine;

public class MyPageTutorialPopup : SeqPopup
{
    private bool isClosing;
    /// <summary>
    /// Vertical offsets for pages 1 to 3, indexed by num - 1.
    /// </summary>
    private float[] spriteYPosition = new float[] { -12f, 10f, -15f };

    protected override void Start()
    {
        base.Start();
        base.transform.parent = GameObject.Find("TutorialCamera").transform;
    }

    private void SetLayout(int num)
    {
        SetSprite(num);
        SetButton(num);
    }

    private void SetSprite(int num)
    {
        GameObject gameObject = base.transform.Find("Anchor").Find("Panel").Find("Sprite").gameObject;
        gameObject.GetComponent<UISprite>().spriteName = "tut_image_popup-howto_0" + num.ToString();
        float width = gameObject.GetComponent<UISprite>().GetAtlasSprite().inner.width;
        float height = gameObject.GetComponent<UISprite>().GetAtlasSprite().inner.height;
        gameObject.transform.localScale = new Vector3(width, height, 1f);
        // The offset is added rather than assigned, so it accumulates if a page is laid out twice
        // on the same object; page 2, for example, moves the sprite up by 10.
        gameObject.transform.localPosition += new Vector3(0f, spriteYPosition[num - 1], 0f);
        Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_howto_1");
    }

    private void SetButton(int num)
    {
        GameObject gameObject = base.transform.Find("Anchor").Find("Panel").Find("Button")
            .gameObject;
        gameObject.transform.Find("Isee").gameObject.SetActive(IsLastPopup(num));
        gameObject.transform.Find("NextButton").gameObject.SetActive(!IsLastPopup(num));
    }

    private bool IsLastPopup(int num)
    {
        return num == 3;
    }

    private void TouchButton()
    {
        // Later taps are ignored, so AfterPopup and Close run only once.
        if (!isClosing)
        {
            isClosing = true;
            GameObject.Find("ui_mypage(Clone)").SendMessage("AfterPopup");
            SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
            Close();
        }
    }
}
