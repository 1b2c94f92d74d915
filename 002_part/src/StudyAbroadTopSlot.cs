/*
 * Shows one study-abroad slot as a list row. The row reads the slot's state from the shared
 * LdbStudyAbroad slotData and turns on only the buttons and sprites for that state. It shows the
 * player, the club and a countdown gauge, and forwards taps to the owning screen by SendMessage
 * with its slot number. While a study runs, Update refreshes the countdown every frame; once the
 * countdown passes zero, isGBShortning turns false, and a shortening tap becomes the
 * already-finished alert.
 */
using System;
using UnityEngine;



public class StudyAbroadTopSlot : MonoBehaviour
{
	public GameObject lblPlayer;
	public GameObject lblClub;
	public GameObject lblTime;
	public GameObject[] sprState;
	public GameObject[] btnState;
	public GameObject btnShortening;
	public GameObject btnGbOpen;
	public GameObject lblSlotNo;
	public GameObject sprLock;
	public GameObject sprNoResist;
	public GameObject gaugeTime;
	public GameObject finishBar;
	public GameObject iconRoot;
	
	private GameObject touchTarget;
	/// <summary>
	/// Stays -1 until SetSlotData runs; SetEndTime does nothing while it is -1.
	/// </summary>
	private int slotNo = -1;
	private int slotState = -1;
	private long player_mng_id = -1;
	/// <summary>
	/// Name of the owning screen's handler that TouchResultButton forwards to; SetButtonType sets
	/// it for each state.
	/// </summary>
	private string funcBtn;
	private System.TimeSpan end_time;
	/// <summary>
	/// Total study time in seconds, used as the gauge maximum.
	/// </summary>
	private int waitTime = -1;
	private int countryIndex = -1;
	private int clubIndex = -1;
	private LdbStudyAbroad lsa;
	private LdbMyPlayer lmp;
	private string funcIconBtn;
	/// <summary>
	/// Starts true and turns false once the countdown passes zero while studying; both this row and
	/// StudyAbroadTop read it to decide whether shortening is still possible.
	/// </summary>
	private bool isGBShortning;
	
	void Awake()
	{
		lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		lblPlayer.GetComponent<UILabel>().text = string.Empty;
		lblClub.GetComponent<UILabel>().text = string.Empty;
		lblTime.GetComponent<UILabel>().text = string.Empty;
		Gauge gaugeTimeGauge = gaugeTime.GetComponent<Gauge>();
		gaugeTimeGauge.UpdateGauge(0f, 1f);
		isGBShortning = true;
		finishBar.SetActive(false);
		
	}
	
	void Update()
	{
		// Only a running study needs its countdown refreshed every frame.
		if (slotState != (int)TRIP.STUDY_ABROAD_STATUS.STUDING ) { return; }
		SetEndTime();
	}
	
	public void SetSlotData(GameObject target, int no)
	{
		touchTarget = target;
		slotNo = no;
		lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		lblSlotNo.GetComponent<UILabel>().text = "スロット" + (slotNo + 1);
		slotState = lsa.slotData[slotNo].state;
		
		SetPlayerData();
		SetButtonType();

		//オーバーしていたら縮尺する
		Vector3 v = lblPlayer.GetComponent<UILabel>().transform.localScale;
		// A player label wider than 384 after scaling is squeezed horizontally: at scale 1 and
		// width 480, t is 0.8 and the x scale becomes 0.8.
		if (384f <  (v.x * lblPlayer.GetComponent<UILabel>().relativeSize.x))
		{
			float t = 384f / (v.x * lblPlayer.GetComponent<UILabel>().relativeSize.x);
			v.x *= t;
			lblPlayer.GetComponent<UILabel>().transform.localScale = v;
		}
	}
	
	private void SetButtonType()
	{
		// Re-reads the state, then hides every state button and sprite before enabling only the
		// ones for the current state.
		slotState = lsa.slotData[slotNo].state;

		funcBtn = string.Empty;
		for (int i = 0; i < (int)TRIP.STUDY_ABROAD_STATUS.MAX_NUM; i++)
		{
			if (null != btnState[i])
			{
				btnState[i].SetActive(false);
			}
			if (null != sprState[i])
			{
				sprState[i].SetActive(false);
			}
		}
		btnShortening.SetActive(false);
		btnGbOpen.SetActive(false);
		sprLock.SetActive(false);
		sprNoResist.SetActive(false);
		finishBar.SetActive(false);
		iconRoot.GetComponent<UIButtonMessage>().enabled = false;
		iconRoot.GetComponent<ButtonSound>().enabled = false;
		
		if (slotState == (int)TRIP.STUDY_ABROAD_STATUS.NON_OPEN)			//スロットが開いてない
		{
			sprLock.SetActive(true);
			btnState[(int)TRIP.STUDY_ABROAD_STATUS.NON_OPEN].SetActive(true);
			// In the locked state, both the icon and the main button call TouchOpenButton on the
			// owning screen.
			lblPlayer.GetComponent<UILabel>().text = "条件:" + lsa.GetItemAndNumMessage(slotNo) + "で解放";
			iconRoot.GetComponent<UIButtonMessage>().enabled = true;
			iconRoot.GetComponent<ButtonSound>().enabled = true;
			funcIconBtn = "TouchOpenButton";
			funcBtn = "TouchOpenButton";
			btnGbOpen.SetActive(true);
		}
		else if (slotState == (int)TRIP.STUDY_ABROAD_STATUS.NON_SETTING)	//留学先設定
		{
			btnState[(int)TRIP.STUDY_ABROAD_STATUS.NON_SETTING].SetActive(true);
			sprNoResist.SetActive(true);
			lblPlayer.GetComponent<UILabel>().text = "選手名:未登録";
			lblClub.GetComponent<UILabel>().text = "留学先:未登録";
			UI_PDP_Utils.SetUILabelWidth(lblClub.GetComponent<UILabel>(), 420f);
			iconRoot.GetComponent<UIButtonMessage>().enabled = true;
			iconRoot.GetComponent<ButtonSound>().enabled = true;
			funcIconBtn = "TouchSettingButton";
			funcBtn = "TouchSettingButton";
			
		}
		else if (slotState == (int)TRIP.STUDY_ABROAD_STATUS.STUDING)		//留学中
		{
			btnState[(int)TRIP.STUDY_ABROAD_STATUS.STUDING].SetActive(true);
			btnShortening.SetActive(true);
			// While studying, icon taps stay disabled and the main button opens the content
			// screen.
			funcBtn = "TouchStudyingButton";
		}
		else if (slotState == (int)TRIP.STUDY_ABROAD_STATUS.GET_RESULT)	//留学終了
		{
			btnState[(int)TRIP.STUDY_ABROAD_STATUS.GET_RESULT].SetActive(true);
			funcBtn = "TouchResultButton";
			lblTime.GetComponent<UILabel>().text = " 留学終了";
			gaugeTime.GetComponent<Gauge>().UpdateGauge(0f, 1f);
			finishBar.SetActive(true);
		}
	}
	
	/// <summary>
	/// Forwards the row's main button, in every state, to the handler named by funcBtn, passing the
	/// slot number; SendMessage also reaches private methods on the target.
	/// </summary>
	private void TouchResultButton()
	{
		if (null != touchTarget)
		{
			touchTarget.SendMessage(funcBtn, slotNo);
		}
	}
	
	public bool GetIsGBShortning()
	{
		return isGBShortning;
	}
	
	private void TouchShorteningButton()
	{
		// Chooses between the shortening confirmation and the already-finished alert, using the
		// flag that SetEndTime maintains.
		if (GetIsGBShortning())
		{
			touchTarget.SendMessage("TouchShorteningButton", slotNo);
		}
		else
		{
			touchTarget.SendMessage("TouchNoShorteningButton", slotNo);
		}
 	}
	
	private void TouchGbOpenButton()
	{
		touchTarget.SendMessage("TouchGbOpenButton", slotNo);
	}
	
	private void SetPlayerData()
	{
		// Locked and unassigned slots have no player, so nothing below applies to them.
		if (slotState <= (int)TRIP.STUDY_ABROAD_STATUS.NON_SETTING) { return; }
		
		player_mng_id = lsa.slotData[slotNo].playerId;
		string name = lmp.GetPlayerMasterByMngId(player_mng_id).name_l;
		lblPlayer.GetComponent<UILabel>().text = name;

		countryIndex = lsa.ChangeCountryIDToIndex(lsa.slotData[slotNo].countryId);
		clubIndex = lsa.ChangeClubIDToIndex(lsa.slotData[slotNo].clubId);
		// needTime is multiplied by 60 to give seconds, matching the remaining seconds used for
		// the gauge.
		waitTime = lsa.countryData[countryIndex].club[clubIndex].needTime * 60;

		lblClub.GetComponent<UILabel>().text = "留学先:" + lsa.countryData[countryIndex].club[clubIndex].name;
		UI_PDP_Utils.SetUILabelWidth(lblClub.GetComponent<UILabel>(), 420f);
		
		SetEndTime();
		SetPlayerIcon();
	}

	
	private void SetEndTime()
	{
		if (slotNo == -1) { return; }
		Gauge gauge = gaugeTime.GetComponent<Gauge>();
		
		System.TimeSpan span = lsa.GetTimeSpanToFull(slotNo);
		// TotalSeconds is truncated toward zero, and a negative remaining time means the study is
		// over.
		int span_sec = (int)span.TotalSeconds;
		string textSpan = string.Empty;
		if (span_sec < 0f)
		{
			textSpan = "00:00:00";
			if (slotState == (int)TRIP.STUDY_ABROAD_STATUS.STUDING)
			{
				isGBShortning = false;
			}
		}
		else
		{
			// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05;
			// hours are not wrapped at 24.
			int hour = span_sec / 60 / 60;
			int min = span_sec / 60 % 60;
			int sec = span_sec % 60;
			textSpan = hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
		}
		lblTime.GetComponent<UILabel>().text = " あと" + textSpan;
		
		// The gauge fills with elapsed time: with waitTime 3600 and 900 seconds left, it is set to
		// 2700 of 3600.
		gauge.UpdateGauge(waitTime - span_sec, waitTime);
	}

	public void OnClickIconBase()
	{
		if (null != touchTarget)
		{
			touchTarget.SendMessage(funcIconBtn, slotNo);
		}
	}
	
	private void SetPlayerIcon()
	{
		// プレイヤーアイコン表示
		gameObject.GetComponent<StudyAbroadSlotPlayerIcon>().SetPlayerIcon(touchTarget, iconRoot, player_mng_id);
	}
	
	/// <summary>
	/// Lets the table apply the shortening for this slot, then redraws the countdown from the
	/// updated time.
	/// </summary>
	public void ProccessShortening()
	{
		lsa.ProccessShortening(slotNo);
		SetEndTime();
	}
}
