/*
 * Screen sequence that waits, behind a connecting popup, until the tactical skill table is ready.
 * It then initializes the skill controller with the deck id and adds a collider to the scroll
 * panel. SetDeckId must be called before Start runs Init.
 */
using UnityEngine;
using System.Collections;

public class TacticalSkillContents : SeqBase {

	/// <summary>
	/// スキルUIのコントローラ
	/// </summary>
	public UI_MP_SkillController_Profile skill_ctrl = null;
	public GameObject scroll_panel = null;
	GameObject connectingPopup;

	int deckId = 0;

	void Awake() {
		back_sequence = "back";
	}

	// Use this for initialization
	void Start () {
		StartCoroutine("Init");
	}
	
	/// <summary>
	/// Closes a connecting popup still open if the screen is destroyed mid-wait.
	/// </summary>
	void OnDestroy () {
		StopCoroutine("Init");
		
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	public void SetDeckId(int _selectDeckId){
		this.deckId = _selectDeckId;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns></returns>
	private IEnumerator Init() 
	{
		LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		if(!ldb.IsReady){
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
			// The wait also ends on IsLastError, and the controller is still initialized after it.
			while(!ldb.IsReady){
				if(ldb.IsLastError){
					break;
				}
				yield return null;
			}
			if (this.connectingPopup != null)
			{
				this.connectingPopup.GetComponent<SeqPopup>().Close();
				this.connectingPopup = null;
			}
		}

		if(null != this.skill_ctrl){
			this.skill_ctrl.Init(this.gameObject, this.deckId);
		}

		// The collider is added one frame after the controller init, and its z center is reset to
		// 0.
		yield return null;
		
		if (null != this.scroll_panel) {
			BoxCollider col = NGUITools.AddWidgetCollider(this.scroll_panel);
			Vector3 center = col.center;
			center.z = 0;
			col.center = center;
		}
	}
}
