/*
 * Fills the my page world tour panel from the LdbMyPage table, using child objects that Awake
 * caches. Start runs Initialize, which shows the button frame once if the static flag is set. It
 * then writes the area number and name and the stage name. Last, it sets the rival emblem and
 * keyman, or hides that block when the last area has status 2.
 */
using UnityEngine;

public class MypageWorldtour : MonoBehaviour {

	GameObject displayAreaNumber;
	UILabel displayCurrentAreaName;
	UILabel displayCurrentStageName;

	/// <summary>
	/// Static, so another screen can set it before this panel starts; Initialize clears it after
	/// one use.
	/// </summary>
	public static bool comeToMypageFirstTime = false;

	void Awake() {
		displayAreaNumber = transform.FindChild("Area").FindChild("DisplayArea").gameObject;
		displayCurrentAreaName = transform.FindChild("Information").FindChild("CurrentAreaName").GetComponent<UILabel>();
		displayCurrentStageName = transform.FindChild("Information").FindChild("CurrentStageName").GetComponent<UILabel>();
	}

	void Start() {
		Initialize();
	}

	void Initialize() {
		if(comeToMypageFirstTime) {
			ShowFrame();
			comeToMypageFirstTime = false;
		}
		DisplayCurrentArea();
		DisplayCurrentStageName();
		DisplayCurrentRivalInformation();
	}

	void DisplayCurrentArea() {
		LdbMyPage.WTArea[] areaList = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area;
		
		// i ends at the index of the first area with status 3, or at Length if there is none.
		// Statuses 2, 2, 3 give number 2 and the name from areaList[1].
		int i = 0;
		while(areaList[i].status != 3) {
			i++;
			if(i == areaList.Length) {
				break;
			}
		}
		displayAreaNumber.SendMessage("SetNumber", i);
		displayCurrentAreaName.text = areaList[i - 1].area_name;
		SetPosition(i);
	}

	void SetPosition(int currentArea) {
		// Area numbers of 10 and above shift the Area group 15 units to the left.
		if(currentArea < 10) {
			return;
		}

		transform.FindChild("Area").localPosition -= new Vector3(15,0,0);
	}

	void DisplayCurrentStageName() {
		LdbMyPage.WTStage[] stageList = LDBManager.Instance.GetTable<LdbMyPage>().Wt_stage;
		
		// This is the same scan as for areas: it shows the stage just before the first status 3
		// entry, or the last stage if there is none.
		int i = 0;
		while(stageList[i].status != 3) {
			i++;
			if(i == stageList.Length) {
				break;
			}
		}
		displayCurrentStageName.text = stageList[i -1].stage_name;
	}

	void ShowFrame() {
		transform.FindChild("Button").gameObject.SendMessage("InstantiatePrefab");
	}

	void DisplayCurrentRivalInformation() {
		GameObject emblem = transform.FindChild("Information").FindChild("DisplayEmblem").gameObject;
		GameObject rivalKeyman = transform.FindChild("Information").FindChild("RivalKeyman").gameObject;

		if(UserClearedAllArea()) {
			emblem.SetActive(false);
			rivalKeyman.SetActive(false);
			transform.FindChild("Information").FindChild("Next").gameObject.SetActive(false);
			return;
		}

		int topEmblemId = LDBManager.Instance.GetTable<LdbMyPage>().wt_top_emblem_id;
		emblem.SendMessage("SetEmblemId", topEmblemId);
		int topKeymanId = LDBManager.Instance.GetTable<LdbMyPage>().wt_top_keyman_id;
		rivalKeyman.SendMessage("SetRivalKeyman", topKeymanId);
	}

	bool UserClearedAllArea() {
		LdbMyPage.WTArea[] areaList = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area;
		return areaList[areaList.Length - 1].status == 2;
	}
}
