/*
 * Manages three win-count prize rows (children 1Win to 3Win) and one get stamp. SetStamp replaces
 * any earlier stamp with one on the prize icon matching the day's win count. ShowInformationOn
 * passes a day to each row's PrizeWinTimes and LeaguePrizeIcon.
 */
using UnityEngine;

public class TodaysMatchItems : MonoBehaviour {
	public GameObject getStampPrefab;
	
	protected GameObject[] winTimesSprite = new GameObject[3];
	protected GameObject[] prizeIcon = new GameObject[3];
	private GameObject stampObject;

	protected virtual void Awake() {
		for (int i = 0; i < 3; i ++) {
			winTimesSprite[i] = transform.Find(( i + 1).ToString() + "Win").Find((i + 1).ToString() + "WinSprite").gameObject;
			prizeIcon[i] = transform.Find(( i + 1).ToString() + "Win").Find((i + 1).ToString() + "Win").gameObject;
		}
	}

	private void SetStamp(int day) {
		if (stampObject != null) {
			Destroy(stampObject);
		}

		// Days 5 and 6 get no stamp, but the old one is still removed.
		if(day > 4) {
			return;
		}

		int winNum = GetWinNum(day);

		// Example: 2 wins attach the stamp to prizeIcon[1], the 2Win/2Win object, at local z -2.
		if (winNum > 0) {
			stampObject = Object.Instantiate(getStampPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			stampObject.transform.parent = prizeIcon[winNum - 1].transform;
			stampObject.transform.localPosition = new Vector3(0f, 0f, -2f);
			stampObject.transform.localScale = Vector3.one;
		}
	}

	private int GetWinNum(int day) {
		LdbLeagueInfo.Adversary[] adversaryInfo = LDBManager.Instance.GetTable <LdbLeagueInfo> ().League_week[day].adversary;
		int winNum = 0;

		for (int i = 0; i < adversaryInfo.Length; i++) {
			// Any unplayed match makes the whole day count as 0 wins, so no stamp appears until
			// all of the day's matches are played.
			if (adversaryInfo[i].played_time == string.Empty) 	return 0;
			if (adversaryInfo[i].my_score > adversaryInfo[i].adversary_score)	winNum ++;
		}

		return winNum;
	}

	public virtual void ShowInformationOn(int day) {
		for (int i = 0; i < 3; i++) {
			winTimesSprite[i].GetComponent <PrizeWinTimes> ().ShowInformation(day);
			prizeIcon[i].GetComponent <LeaguePrizeIcon> ().ShowInformation(day);
		}
	}
}
