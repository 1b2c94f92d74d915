/*
 * Runs a friend-application popup in which Yes, No and Escape all do the same thing. Each tells
 * the friendship-point accounting screen to advance, then destroys this popup.
 */
using UnityEngine;

public class SeqFriendApplication : MonoBehaviour 
{
	public GameObject rentalPlayerBanner;

	// Use this for initialization
	void Start ()
	{
	}

    // Update is called once per frame
    void Update()
    {
        // Escape is polled every frame and handled as No.
        if (Input.GetKeyDown(KeyCode.Escape))
            this.TouchNoButton();
    }

	//Yesを選んだ時の挙動
	void TouchYesButton()
	{
		// Finds the accounting screen by its instantiated clone name. If no such object exists,
		// Find returns null and this call throws.
		GameObject.Find("ui_friendship_point_accounting(Clone)").SendMessage("TouchNextButton");
		GameObject.Destroy(this.gameObject);
	}

	//Noを選んだ時の挙動
	void TouchNoButton()
	{
		GameObject.Find("ui_friendship_point_accounting(Clone)").SendMessage("TouchNextButton");
		GameObject.Destroy(this.gameObject);
	}

	void SetBannerInformation()
	{
	}
}
