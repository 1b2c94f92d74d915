using UnityEngine;

/// <summary>
/// ディフェンスの増減値.
/// </summary>
public class DefenseValueIncrease : MonoBehaviour
{
	//ディフェンスの増減.
	[SerializeField] public DefenseChangeValue _changeValue;

	//ディフェンスの増減効果.
	[SerializeField] public DefenseChangeAction _action;

	//コンボ表示.
	[SerializeField] public MatchCombo _combo;

	//ディフェンスの増減値表示.
	public void SetDefenseValue(int side,int value,int action,int combo)
	{
		//アクション効果.
		_action.SetAction(side,action);
	}
}
