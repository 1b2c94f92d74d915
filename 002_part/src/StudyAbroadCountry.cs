/*
 * Builds the country selection screen. Awake adds a slot under scrollBass for every enabled
 * country that has at least one enabled club, and each slot calls back TouchSelectCountryButton
 * with its country index. Start runs the first-time tutorial, which blocks the hardware back
 * button until TutFinish. It also closes any waiting popup left open from the previous screen
 * after 0.7 seconds. Both exits open a waiting popup and change sequence, and close that popup
 * again if the change fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StudyAbroadCountry : SeqBase
{
	// ユーザーデータ
	public GameObject slotCountryPrefab;	//プレハブの読み込み
	public GameObject scrollBass;			//キャストの作成場所
	private LdbStudyAbroad lsa;			//下準備として、国、地域、選手の情報が入ってるスクリプトにアクセスする。
	private ui_popup_waiting pp_waiting;
	private const int tutorial_msg_01 = 655;
	private float secretary_pos_y = -300.0f;
	private void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();
		//LDBの"ld_StudyAbroad"が持つインスタンスにアクセスする。
		this.lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		//自分の持ち物の中から欲しい情報を持ってくる。
		InitSlotData();

		//すでに通信中ポップアップが開いている場合、取得する
		GameObject connecting = GameObject.Find("ui_popup_waiting(Clone)");
		if (null != connecting)
		{
			// Only a popup that is already open during Awake is tracked; WaitPopup closes it
			// later.
			this.pp_waiting = connecting.GetComponent<ui_popup_waiting>();
		}
	}

	//ポップが開かず、ずっと開いている不具合を解消するため。
	IEnumerator WaitPopup()
	{
		yield return new WaitForSeconds(0.7f);

		//ポツアップが開いている場合は、強制的に閉じる
		if (null != this.pp_waiting)
		{
			this.pp_waiting.Close();
		}
	}


	//ポップが開かず、ずっと開いている不具合を解消するため。
	void Start()
	{
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadCountry))
		{
			//戻るボタン無効化
			this.SetBackSequenceFlag(false);

			// The handlers run in the order they are added: the first click shows the secretary
			// comment and the next one finishes the tutorial.
			TutorialManager.AddMethodOnClick(this.Tut1stComment);
			TutorialManager.AddMethodOnClick(this.TutFinish);
			TutorialManager.WaitForTutorial();
		}

		StartCoroutine(WaitPopup());
	}

	void Tut1stComment()
	{
		LdbMessage lmsg = LDBManager.Instance.GetTable<LdbMessage>();
		// The secretary object is moved to y = -300 and the rest of the screen is greyed out.
		GameObject obj = TutorialManager.ShowTheLargeSecretarySayingThat(lmsg.GetMessage(tutorial_msg_01));
		Vector3 pos = obj.transform.localPosition;
		pos.y = secretary_pos_y;
		obj.transform.localPosition = pos;
		TutorialManager.SetIsGrayout(true);
	}

	void TutFinish()
	{
		this.SetBackSequenceFlag(true);
		TutorialManager.FinalizeTutorial();
	}

	public void SetBackSequenceFlag(bool _enable)
	{
		this.canReturnByHWButton = _enable;
	}


	private void TouchBackButton()
	{
		var connection = ui_popup_waiting.Open(new Vector3(0, 0, -20));

		// If ChangeSequence returns false the screen stays, so the waiting popup just opened is
		// closed again.
		if (!ChangeSequence("ui_study_abroad_content", false, true)
			&& null != connection)
		{
			connection.GetComponent<ui_popup_waiting>().Close();
		}
	}

	//生成処理スクリプト
	private void InitSlotData()
	{
		bool isAdd = false;

		int count = 0;
		for (int a = 0; a < lsa.countryData.Length; ++a)
		{
			//無効な国は追加しない
			if (lsa.countryData[a].id < 0 || !lsa.countryData[a].isEnable)
			{ continue; }
			isAdd = false;
			for (int b = 0; lsa.countryData[a].club.Length > b; ++b)
			{
				// One enabled club is enough for the country to be listed.
				if (lsa.IsEnableClub(a, b))
				{
					isAdd = true;
					break;
				}
			}

			if (!isAdd)
			{ continue; }

			//離れるといやなため、１つにつき国情報を渡す。国情報の配列の番号と同じ値
			GameObject prefab = NGUITools.AddChild(this.scrollBass, this.slotCountryPrefab);

			if(prefab != null)
			{
				// Slots stack downward 145 units apart from y = 0, at x = 16, so the third slot
				// added (count 2) sits at y = -290. count only grows when a slot is created, so
				// skipped countries leave no gap.
				prefab.transform.localPosition = new Vector3(16,(float)count*-145, prefab.transform.localPosition.z);
				// The array index a is passed, so the callback receives an index into countryData.
				prefab.GetComponent<StudyAbroadContentSlotCountry>().SetSlotData(gameObject, a);
				count ++;
			}
		}
		// 国が小さい場合は、BoxColliderからはみ出してしまい、スクロールすると操作がきかなくなる
		// →BoxColliderをはみだす分大ききすればいい
		BoxCollider dragCollider = this.scrollBass.GetComponent<BoxCollider>();
		if (dragCollider != null)
		{
			// The collider takes the size of all widgets under this sequence. It is centred at
			// (width/2, -height/2) so it covers the area to the right of and below the origin. For
			// example, bounds of 500 by 435 give a centre of (250, -217.5, 0).
			dragCollider.size = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform).size;
			Vector3 centerPos = dragCollider.center;
			centerPos.x = dragCollider.size.x / 2;
			centerPos.y = -dragCollider.size.y / 2;
			centerPos.z = 0.0f;
			dragCollider.center = centerPos;
		}
	}

	//どの国を選んだかでクラブ選択画面の内容が異なるためIDを持ち帰る。
	private void TouchSelectCountryButton(int id)
	{
		//「国」「クラブ」画面の入れ子構造を解除するため、遷移後のシーケンスに受け渡しを行う
		// 国ID
		lsa.SetCurrentClub(id, -1);

		// The selection has just been stored in the shared table, with -1 because no club is
		// chosen yet, before the waiting popup opens and the club sequence is requested.
		var connection = ui_popup_waiting.Open(new Vector3(0, 0, -20));

		if (!ChangeSequence("ui_study_abroad_club", false, true)
			&& null != connection)
		{
			connection.GetComponent<ui_popup_waiting>().Close();
		}
	}
}
