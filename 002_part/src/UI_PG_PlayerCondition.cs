/*
 * Shows a player's condition as an icon whose colour and rotation are looked up by the condition's
 * enum value. Start hides the base and applies Normal. The first change after that fades the base
 * in, and later changes fade it out and back. SetCondition starts a coroutine and records the new
 * condition at once, so the next call compares against the latest request, not against what is on
 * screen.
 */
using UnityEngine;
using System.Collections;

public class UI_PG_PlayerCondition : MonoBehaviour
{
	public GameObject _base;
	public UISprite _icon;

	public MatchPlayerCondition.Condition condition;

	Color[] colorTable = new Color[5]{
		new Color(1f, 0f, 0f, 1), 
		new Color(1f,.5f, 0f, 1), 
		new Color(0f, 1f, 0f, 1), 
		new Color(0f, 0f, 1f, 1), 
		new Color(1f, 0f,.5f, 1)
	};

	Quaternion[] rotationTable = new Quaternion[5]{
		Quaternion.Euler(0f,0f,  0f),
		Quaternion.Euler(0f,0f,-45f),
		Quaternion.Euler(0f,0f,-90f),
		Quaternion.Euler(0f,0f,-135f),
		Quaternion.Euler(0f,0f,-180f)
	};

	// Use this for initialization
	void Start () {
		_base.SetActive(false);

		condition = MatchPlayerCondition.Condition.Normal;
		setCondition(MatchPlayerCondition.Condition.Normal);
	}

	/// <summary>
	/// コンディション変更呼び出し用関数
	/// </summary>
	/// <param name="_condition"></param>
	public void SetCondition(MatchPlayerCondition.Condition _condition)
	{
		// コンディションが変更なら
		if(_condition != condition){
			// 非表示なら表示させる
			if(!_base.activeSelf){
				StartCoroutine(InitCondition(_condition));
			}
			else{ 
				// !=で違うかチェックしてからアニメーションを始める
				if(_condition != condition){
					StartCoroutine(ChangeCondition(_condition));
				}
			}
			// 最後に新しいコンディション指定
			condition = _condition;
		}
	}

	IEnumerator InitCondition(MatchPlayerCondition.Condition _condition)
	{
		setCondition(_condition);
		iTween.ValueTo (_base,iTween.Hash("from",0.0f,"to",1f,"time",0.2f,"onupdate","ChangeAlpha"));
		// The fade starts while the base is still inactive, and the base is shown 0.05 s later.
		yield return new WaitForSeconds(0.05f);
		_base.SetActive(true);
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ChangeCondition(MatchPlayerCondition.Condition _condition)
	{
		iTween.ValueTo (_base,iTween.Hash("from",1f,"to",0f,"time",0.2f,"onupdate","ChangeAlpha"));
		yield return new WaitForSeconds(0.2f);
		setCondition(_condition);
		// A change to Normal leaves the base faded out but active, so later changes still go
		// through ChangeCondition.
		if(_condition != MatchPlayerCondition.Condition.Normal){
			iTween.ValueTo (_base,iTween.Hash("from",0.0f,"to",1f,"time",0.2f,"onupdate","ChangeAlpha"));
		}
	}

	/// <summary>
	/// 表示内容の変更（配列値から）
	/// </summary>
	/// <param name="_condition"></param>
	private void setCondition(MatchPlayerCondition.Condition _condition)
	{
		// The enum value indexes both five-entry tables, so the condition must cast to 0 through
		// 4; for example, value 2 gives green and a -90 degree turn.
		_icon.color = colorTable[(int)_condition];

		_icon.transform.localRotation = rotationTable[(int)_condition];
	}
}
