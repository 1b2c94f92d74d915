/*
 * Sets up Facebook and Twitter post buttons and forwards their clicks to a target object. Start
 * disables each button when its service is not logged in. Show, received by message, records the
 * post type and updates the comment child. For LeagueClassUp, clicks open the SNS popup on the
 * target; for other types the click name is passed on.
 */
using UnityEngine;

public class SNSButtons : MonoBehaviour
{
    private GameObject              target;
    private GameObject              comment;
    private GameObject              facebookButton;
    private GameObject              twitterButton;
    private LdbReward.PostType      type;

    void Awake()
    {
        comment        = transform.Find("Comment").gameObject;
        facebookButton = transform.Find("Buttons").Find("FacebookButton").gameObject;
        twitterButton  = transform.Find("Buttons").Find("TwitterButton").gameObject;
    }

    void Start()
    {
        SetFacebookButton();
        SetTwitterButton();
    }

    private void SetFacebookButton()
    {
        bool is_logged_in = FbManager.Instance.isLoggedIn();
        // The collider follows the login state. The button's isEnabled is forced off only when
        // logged out and otherwise left as the prefab set it.
        facebookButton.GetComponent<BoxCollider>().enabled = is_logged_in;
        if (!is_logged_in)
        {
            facebookButton.GetComponent<UIButton>().isEnabled = is_logged_in;
        }
    }

    private void SetTwitterButton()
    {
        bool is_logged_in = TwManager.Instance.isLoggedIn();
        twitterButton.GetComponent<BoxCollider>().enabled = is_logged_in;
        if (!is_logged_in)
        {
            twitterButton.GetComponent<UIButton>().isEnabled = is_logged_in;
        }
    }

    /// <summary>
    /// Must run before any click, since both click handlers send to target.
    /// </summary>
    void SetTarget(GameObject go)
    {
        target = go;
    }

    void Show(LdbReward.PostType type)
    {
        this.type = type;
        comment.SendMessage("ShowComment", type);

        // LeagueClassUp moves the comment up to y 50 and the buttons down to y -30.
        if (type == LdbReward.PostType.LeagueClassUp)
        {
            comment.transform.localPosition                 = new Vector3(0.0f, 50.0f, -1.0f);
            transform.Find("Buttons").localPosition         = new Vector3(0.0f, -30.0f, 0.0f);
        }
    }

    void OnClickFacebookButton()
    {
        if (type == LdbReward.PostType.LeagueClassUp)
        {
            target.SendMessage("OpenSNSPopup", ui_popup_posting.SnsType.Facebook);
        }
        else
        {
            target.SendMessage("OnClickFacebookButton");
        }
    }

    void OnClickTwitterButton()
    {
        if (type == LdbReward.PostType.LeagueClassUp)
        {
            target.SendMessage("OpenSNSPopup", ui_popup_posting.SnsType.Twitter);
        }
        else
        {
            target.SendMessage("OnClickTwitterButton");
        }
    }
}
