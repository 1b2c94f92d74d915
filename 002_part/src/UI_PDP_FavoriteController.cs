/*
 * Shows one of two child roots, "Locked" or "UnLocked", as a two-state toggle and reports each
 * click to a receiver object through SendMessage. Awake finds both roots and hides them, so
 * nothing shows until Init picks a mode. Init stores the receiver and the method name, then shows
 * the root for the given mode. Each click handler first switches the view to the opposite mode,
 * then sends that new mode to the receiver.
 */
using UnityEngine;


public class UI_PDP_FavoriteController : MonoBehaviour
{
    public enum MODE {
        LOCKED,
        UNLOCKED,
    }

    /// <summary>
    /// Stays null until Init is called, so clicks before Init only change the view and send
    /// nothing.
    /// </summary>
    private GameObject message_receiver;
    private GameObject go_lock_root;
    private GameObject go_unlock_root;
    private string receiver_func = string.Empty;

    void Awake()
    {
        Transform child;

        child = transform.Find("Locked");
        if (null != child)
        {
            go_lock_root = child.gameObject;
        }
        // Both roots start hidden; a missing child just leaves its field null, and every later use
        // checks for that.
        if (null != go_lock_root)
        {
            go_lock_root.SetActive(false);
        }

        child = transform.Find("UnLocked");
        if (null != child)
        {
            go_unlock_root = child.gameObject;
        }
        if (null != go_unlock_root)
        {
            go_unlock_root.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Init(GameObject _message_receiver, string _receiver_func_name, MODE _mode)
    {
        message_receiver = _message_receiver;
        receiver_func = _receiver_func_name;

        ChangeMode(_mode);
    }

    /// <summary>
    /// Shows exactly one root and hides the other; a mode value outside the two cases leaves both
    /// roots as they were.
    /// </summary>
    private void ChangeMode(MODE _mode)
    {
        switch(_mode)
        {
        case MODE.LOCKED:
            if (null != go_lock_root)
            {
                go_lock_root.SetActive(true);
            }
            if (null != go_unlock_root)
            {
                go_unlock_root.SetActive(false);
            }
            break;

        case MODE.UNLOCKED:
            if (null != go_lock_root)
            {
                go_lock_root.SetActive(false);
            }
            if (null != go_unlock_root)
            {
                go_unlock_root.SetActive(true);
            }
            break;
        }
    }

    /// <summary>
    /// A click on the locked view turns it unlocked, then passes MODE.UNLOCKED as the message
    /// argument, so the receiver gets the state already on screen.
    /// </summary>
    private void OnClickLocked()
    {
        ChangeMode(MODE.UNLOCKED);

        if (null != message_receiver)
        {
            message_receiver.SendMessage(receiver_func, MODE.UNLOCKED);
        }
    }

    /// <summary>
    /// Mirror of OnClickLocked, turning the view locked and sending MODE.LOCKED.
    /// </summary>
    private void OnClickUnLocked()
    {
        ChangeMode(MODE.LOCKED);

        if (null != message_receiver)
        {
            message_receiver.SendMessage(receiver_func, MODE.LOCKED);
        }
    }
}
