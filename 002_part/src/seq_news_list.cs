/*
 * Provides the clickable rows of an information list. The base component stores the row's record
 * and the object that receives its clicks, and it fits its BoxCollider to the drawn widgets so
 * that height reports the row's real height. The banner row downloads and places a banner sprite
 * and hands clicks to the target's ui_popup_information. The caption row fills the date, title and
 * optional subtitle and shrinks wide labels. Both call CalculateBounds last, after their widgets
 * are laid out.
 */
using System;
using UnityEngine;

public class InfoObject : MonoBehaviour
{
    protected GameObject target;
    protected LdbInformation.Information information;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Init(GameObject _target, LdbInformation.Information info)
    {
        this.target = _target;
        this.information = info;
    }

    /// <summary>
    /// Keeps x and z and sets only y: with content 120 high, center.y becomes -60 and size.y
    /// becomes 120, so the collider hangs down from the row's origin.
    /// </summary>
    public void CalculateBounds()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        Vector3 pos = collider.center;
        Vector3 size = collider.size;
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
        pos.y = -bounds.size.y * 0.5f;
        size.y = bounds.size.y;
        collider.center = pos;
        collider.size = size;
    }

    public float height
    {
        get { return GetComponent<BoxCollider>().size.y; }
    }

    void OnClick()
    {
        // With no target the click is dropped, and DontRequireReceiver avoids an error when the
        // target has no OnClick.
        if (target)
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}

public class InfoObject_Banner : InfoObject
{
    ui_popup_information.InfoContents infoContents;

    public void Init(GameObject _target, LdbInformation.Information info, ui_popup_information.InfoContents c)
    {
        base.Init(_target, info);
        this.infoContents = c;

        // The download is requested for the same id before the sprite is created.
        int[] idAry = { c.bannerId };
        BannerManager.Instance.StartDownload(idAry);

        GameObject bannerObject = BannerManager.Instance.CreateBannerSprite(c.bannerId, gameObject, Vector3.zero, Vector3.zero, null);
        var bannerSprite = bannerObject.GetComponent<UISprite>();
        bannerSprite.pivot = UIWidget.Pivot.TopLeft;
        // The top-left pivot places the banner's top-left corner at this offset.
        bannerObject.transform.localPosition = new Vector3(33, 0, 0);

        // A jumpId of 0 turns off the colour feedback on the children.
        if (infoContents.jumpId == 0)
        {
            GetComponent<UIButtonColorInChildren>().enabled = false;
        }

        CalculateBounds();
    }

    void OnClick()
    {
        // Passes this row's contents to the target's ui_popup_information; a target without that
        // component ignores the click.
        var popupInfomation = target.GetComponent<ui_popup_information>();
        if (popupInfomation != null)
        {
            popupInfomation.TouchBannerButton(infoContents);
        }
    }
}

public class InfoObject_Caption : InfoObject
{
	public UILabel dayLabel;
	public UILabel titleLabel;
	public UILabel subTitleLabel;
	public GameObject line;	//下線

    public override void Init(GameObject _target, LdbInformation.Information info)
    {
        base.Init(_target, info);
		DateTime date = DateTime.ParseExact(info.datetime, "yyyy-MM-dd HH:mm:ss", null);
		dayLabel.text = date.ToString("yyyy M/d");//年月日
		string[] contents = info.title.Split('\n');
		titleLabel.text = contents[0];
		if (contents.Length > 1)
		{
			subTitleLabel.text = contents[1];
		}
		else
		{
			// With no subtitle, the label is hidden and the underline moves up to the subtitle's
			// y, closing the gap.
			subTitleLabel.gameObject.SetActive(false);
			Vector3 pos = line.transform.localPosition;
			Vector3 subpos = subTitleLabel.transform.localPosition;
			pos.y = subpos.y;
			line.transform.localPosition = pos;
		}
		Vector3 scale = titleLabel.transform.localScale;
		// The same width cap as the banner labels but at 397, again changing only the x scale.
		if (397f < scale.x * titleLabel.relativeSize.x)
		{
			float revision_x = 397.0f / (scale.x * titleLabel.relativeSize.x);
			scale.x = scale.x * revision_x;
			titleLabel.transform.localScale = scale;
		}
		scale = subTitleLabel.transform.localScale;
		if (397.0f < scale.x * subTitleLabel.relativeSize.x)
		{
			float revision_x = 397.0f / (scale.x * subTitleLabel.relativeSize.x);
			scale.x = scale.x * revision_x;
			subTitleLabel.transform.localScale = scale;
		}

        CalculateBounds();
    }
}
