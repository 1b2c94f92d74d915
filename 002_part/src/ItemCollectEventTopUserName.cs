/*
 * Sets this label to the team name followed by a fixed suffix.
 */
using UnityEngine;

public class ItemCollectEventTopUserName : MonoBehaviour {

	void Start() {
		UILabel userNameLabel = GetComponent< UILabel >();
		string userName = LDBManager.Instance.GetTable<LdbUser>().Team_name;
		userNameLabel.text = userName + "さんの現在の記録";
	}
}
