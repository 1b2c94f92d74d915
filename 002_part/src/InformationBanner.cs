/*
 * Fills a news banner from one information record. The category supplies the icon and tint, and
 * the first two lines of the title text supply the title and an optional subtitle. A time stamp is
 * worked out against the user table's current time. A click marks the record read, hides the new
 * icon and then calls every delegate added through SetTouchBannerDelegate with the record.
 */
using UnityEngine;

public class InformationBanner : MonoBehaviour
{
    public delegate void TouchBanner(LdbInformation.Information info);
    public UISprite categoryIconSprite;
    public UISprite categoryIconBaseSprite;
    public UILabel titleLabel;
	public UILabel subTitleLabel;
	public UILabel timeLabel;
    public UISprite newIconSprite;
    public string TEXT_BEFORE_DAY;
    public string TEXT_BEFORE_HOUR;
    public string TEXT_BEFORE_MINUTE;

    /// <summary>
    /// Set by Init and read by SetReadFlag and OnClick, so Init must run before either of them.
    /// </summary>
    LdbInformation.Information information;
    /// <summary>
    /// Multicast: each SetTouchBannerDelegate call adds another handler, so adding the same handler
    /// twice runs it twice per click.
    /// </summary>
    TouchBanner touchBannar;

    public void Init(LdbInformation.Information info, CategoryData category)
    {
        information = info;
        categoryIconSprite.spriteName = category.iconName;
        categoryIconSprite.MakePixelPerfect();
        categoryIconBaseSprite.color = category.color;
		// Split always returns at least one element, so contents[0] exists; with no newline the
		// subtitle label keeps whatever text it already had.
		string[] contents = information.title.Split('\n');
		titleLabel.text = contents[0];
		if (contents.Length > 1) {
			subTitleLabel.text = contents[1];
		}
		Vector3 scale = titleLabel.transform.localScale;
		// Caps the drawn width at 320 by shrinking only the x scale: scale 24 times relative width
		// 16 gives 384, the factor 320/384 makes the scale 20, and the width becomes exactly 320.
		if (320.0f < scale.x * titleLabel.relativeSize.x)
		{
			float revision_x = 320.0f / (scale.x * titleLabel.relativeSize.x);
			scale.x = scale.x * revision_x;
			titleLabel.transform.localScale = scale;
		}
		scale = subTitleLabel.transform.localScale;
		if (320f < scale.x * subTitleLabel.relativeSize.x)
		{
			float revision_x = 320.0f / (scale.x * subTitleLabel.relativeSize.x);
			scale.x = scale.x * revision_x;
			subTitleLabel.transform.localScale = scale;
		}
        //日時
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        System.DateTime date = System.DateTime.ParseExact(information.datetime, "yyyy-MM-dd HH:mm:ss", null);
        System.TimeSpan ts = ldb_user.GetNow() - date;//現在日時-ニュース登録日時
        // Worked cases: 1 day 5 hours ago gives the one-day text, 3 days ago gives the date as
        // M/d, 2 hours 40 minutes gives the hour text with 2, and 40 minutes gives the minute text
        // with 40.
        if (ts.Days > 0)
        {
            if (ts.Days == 1)
            {
                timeLabel.text = "1" + TEXT_BEFORE_DAY; //日前
            }
            else
            {
                timeLabel.text = date.ToString("M/d");//MM月dd日
            }
        }
        else if (ts.Hours > 0)
        {
            timeLabel.text = ts.Hours + TEXT_BEFORE_HOUR; //時間前
        }
        else
        {
            timeLabel.text = ts.Minutes + TEXT_BEFORE_MINUTE; //分前
        }
        newIconSprite.enabled = !information.is_read;
    }

    public void SetTouchBannerDelegate(TouchBanner _delegate)
    {
        this.touchBannar += _delegate;
    }

    //既読フラグを設定
    public void SetReadFlag(bool flag)
    {
        // The table is written only when the flag actually changes, so clicking a banner that is
        // already read stores nothing.
        if (information.is_read != flag)
        {
            LDBManager.Instance.GetTable<LdbInformation>().SetReadFlag(information.info_id, flag);
            information.is_read = flag;
            newIconSprite.enabled = !flag;
        }
    }

    void OnClick()
    {
        SetReadFlag(true);
        if (null != touchBannar)
        {
            touchBannar(this.information);
        }
    }
}
