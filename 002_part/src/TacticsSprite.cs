/*
 * Show activates the object and runs _action. _action scales the object in, looks up the unlocked
 * skill, adds a SkillPanel under skillPanelParent and slides it in. It then holds for 1 s, fades
 * out, and calls Dismiss. Dismiss resets scale and alpha, destroys every panel under
 * skillPanelParent and deactivates the object, so it can also end the sequence early.
 */
using UnityEngine;
using System.Collections;

public class TacticsSprite : MonoBehaviour
{
	public GameObject skillPanelParent;

	public void Show( int skill_id )
	{
		gameObject.SetActive( true );
		StartCoroutine( "_action", skill_id );
	}

	public void Dismiss()
	{
		iTween.Stop( gameObject );
		transform.localScale = Vector3.one;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach( UIWidget w in widgets ){
			w.alpha = 1.0f;
		}
		foreach( Transform t in skillPanelParent.transform ){
			Destroy( t.gameObject );
		}
		gameObject.SetActive( false );
	}

	IEnumerator _action( int skill_id )
	{
		// 拡大表示
		iTween.ScaleFrom( gameObject, iTween.Hash( "time", 0.5f, "x", 0, "y", 0, "islocal", true ) );
		yield return StartCoroutine( "_wait", 0.5f );

		// テーブルからスキル情報を取得
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// The panel shows the skill named by the unlocked record's skill_id and level, not by the
		// id passed to Show.
		LdbTacticalSkill.UnLockedSkill unlocked = lts.GetUnLockedSkillInfo( skill_id );
		TacticalSkillData.Data skill = lts.GetSkillInfo( unlocked.skill_id );

		// パネルの作成・情報の設定・表示アニメーション
		GameObject go = NGUITools.AddChild( skillPanelParent, Resources.Load( "Prefabs/UI_Parts/ManagerProfile/SkillPanel" ) as GameObject );
		go.GetComponent<ManagerSkillPanelController>().Init( 1, skill.Name, skill.Description, unlocked.level, skill.IconId, -1f, true );
		iTween.MoveFrom( go, iTween.Hash( "time", 0.5f, "x", UiConfig.SCREEN_WIDTH, "islocal", true ) );

		// 固定表示
		yield return StartCoroutine( "_wait", 1.0f );

		// フェードアウト
		iTween.ValueTo( gameObject, iTween.Hash( "time", 0.5f, "from", 1.0f, "to", 0.0f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "SetAlphaInChildren" ) );
		yield return StartCoroutine( "_wait", 0.5f );

		Dismiss();
	}

	/// <summary>
	/// Waits in scaled time by summing Time.deltaTime each frame. When timeScale is 0 it never
	/// finishes.
	/// </summary>
	IEnumerator _wait( float time )
	{
		for( float delta = 0.0f; delta < time; delta += Time.deltaTime ){
			yield return null;
		}
	}
}
