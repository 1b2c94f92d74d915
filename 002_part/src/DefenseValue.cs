/*
 * Shows a floating defense-change number and passes the final amount to the match manager.
 * SetDefenseValue multiplies a base value through the action, combo, keyman and team factors and
 * spawns a value prefab under _values, aimed at the gauge for the given side. The spawned
 * DefenseChangeValue calls back OnChangeValue, which sends the negated value to
 * MatchManager.AddDefenseGauge. SetDefenseValue also updates the action effect and combo count for
 * that side. Initialize resets both sides, and Clear destroys the spawned numbers.
 */
using UnityEngine;

/// <summary>
/// ディフェンスの増減値.
/// </summary>
public class DefenseValue : MonoBehaviour
{
	//ディフェンスの増減値プレハブ.
	[SerializeField] public GameObject prefab_value;

	//ディフェンスの増減効果.
	[SerializeField] public DefenseChangeAction _action;

	//コンボ表示.
	[SerializeField] public MatchCombo _combo;

	//マネージャー.
	[SerializeField] public MatchManager _matchManager;

	//ディフェンスゲージ参照位置.
	[SerializeField] public Transform[] _target;

	//増減値.
	public Transform _values;

	//初期化.
	public void Initialize()
	{
		// Both sides, 0 and 1, reset to action −1 and combo 0.
		_action.SetAction(0,-1);
		_action.SetAction(1,-1);
		_combo.SetComboCount(0,0);
		_combo.SetComboCount(1,0);
	}

	//クリア.
	public void Clear()
	{
		for(int i=0; i<_values.transform.childCount; i++){
			// Destroy is deferred to the end of the frame, so childCount and the indices stay
			// stable while this loop runs.
			Destroy(_values.transform.GetChild(i).gameObject);
		}
	}

	//ディフェンスの増減値表示.
    public void SetDefenseValue(int side,int ridx,float value,float value_act,float value_combo,float value_keyman,float value_team,int action,int combo,int attr,bool isBreak,bool isValueCONST=false,bool isGutsState=false)
    {
		//値計算.
        float[] val_table=new float[4];
        
        if(isValueCONST==false)
        {
            // Each entry is the running product of the factors so far. Example: value 10, act 1.5,
            // combo 2, keyman 1, team 0.5 gives 15, 30, 30, 15.
            val_table[0] = value*value_act;
            val_table[1] = val_table[0]*value_combo;
            val_table[2] = val_table[1]*value_keyman;
            val_table[3] = val_table[2]*value_team;
        }
        else
        {
            // With the constant flag set, all four entries equal the raw value and the factors are
            // ignored.
            val_table[0] = value;
            val_table[1] = val_table[0]*1;
            val_table[2] = val_table[1]*1;
            val_table[3] = val_table[2]*1;
        }

        // Any non-zero entry gets a magnitude of at least 1, and zero stays zero. Example: 0.3
        // becomes 1 and −0.2 becomes −1.
        for(int i=0;i<val_table.Length;i++){
			if(val_table[i]<0){
				val_table[i] = Mathf.Min(val_table[i],-1f);
			}
			if(val_table[i]>0){
				val_table[i] = Mathf.Max(val_table[i],1f);
			}
		}

		//煽り表示.
		int b_flag=0;
		// The team factor sets the flag with a 0.01 tolerance around 1: above 1.01 gives 1, below
		// 0.99 gives −1, and anything else gives 0.
		if(value_team>1.01f){
			b_flag = 1;
		}
		else if(value_team<0.99f){
			b_flag = -1;
		}

		//増減値.
		GameObject obj_value = (GameObject)Instantiate(prefab_value,new Vector3(0,0,0),Quaternion.identity,_values);
		obj_value.transform.localPosition = new Vector3(10,20,0); 
		obj_value.transform.localScale = new Vector3(1,1,1);
		// The gauge's world position is turned into the new object's local space after its local
		// position is set, so the number can travel toward the gauge of that side.
		Vector3 target = _target[side].position;
		target = obj_value.transform.InverseTransformPoint(target);
		obj_value.GetComponent<DefenseChangeValue>().StartValue(side,attr,b_flag,val_table,target,isBreak,new DefenseChangeValue.ChangeValueEventHandler(OnChangeValue));

		//アクション効果.
		_action.SetAction(side,action);
		
		//コンボ表記.
		_combo.SetComboCount(side,combo);
	}

	//コンボ表記.
	public void SetComboCount(int side,int combo)
	{
		_combo.SetComboCount(side,combo);
	}

	//値変更.
	private void OnChangeValue(int side,float value,bool isBreak,bool isGutsState)
	{
		// The value goes to the manager negated.
		_matchManager.AddDefenseGauge(side,-value,isBreak,isGutsState);
	}
}
