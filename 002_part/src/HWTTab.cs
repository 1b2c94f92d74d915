/*
 * In Awake, looks up the LdbTutorial table from LDBManager and stores it in a local variable.
 */
using UnityEngine;

public class HWTTab : MonoBehaviour
{
	void Awake (){
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
	}
}
