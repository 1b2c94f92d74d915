/*
 * Maintenance screen: on start it hides the header and footer and shows the maintenance text held
 * by NetworkManager; a touch restarts the sequence from login.
 */
using UnityEngine;

public class ui_maintenance : SeqBase {
	// ラベル
	public UILabel label_title;
	public UILabel label_message;

	//---------------------------------------------------------
	// 初期化
	//---------------------------------------------------------
	void Start ()
	{
		SequenceManager.Instance.HideHeader ();
		SequenceManager.Instance.HideFooter ();

		label_message.text = NetworkManager.Instance.maintenance_text;
	}

	//---------------------------------------------------------
	// 更新
	//---------------------------------------------------------
	void Update ()
	{
	}

	void TouchRestart()
	{
		SequenceManager.Instance.RestartFromLogin ();
	}
}
