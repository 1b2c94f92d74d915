using UnityEngine;

public class RentalTeamName : MonoBehaviour {
	private bool isFriend;
	private string teamName;

	/// <summary>
	/// Sets the information.
	/// </summary>
	public void SetInformation(bool isFriend, string teamName) {
		// The friend flag must be set before the name, because the label colour depends on it.
		SetIsFriend(isFriend);
		SetTeamName(teamName);
	}

	/// <summary>
	/// Sets whether is friend or not.
	/// </summary>
	/// <param name="isFriend">Is friend.</param>
	private void SetIsFriend(bool isFriend) {
		this.isFriend = isFriend;
		UISprite friendIcon = gameObject.transform.Find("FriendIcon").GetComponent<UISprite>();
		friendIcon.enabled = isFriend;
	}

	/// <summary>
	/// Sets the name of the team.
	/// </summary>
	/// <param name="teamName">Team name.</param>
	private void SetTeamName(string teamName) {
		UILabel teamNameLabel = gameObject.transform.Find("Label").GetComponent<UILabel>();
		teamNameLabel.text = teamName;
		if(this.isFriend) {
			teamNameLabel.color = new Color(0.0f,0.33333334f,1.0f);
		} else {
			teamNameLabel.color = new Color(0.0f,0.69803923f,0f);
		}
	}
}
