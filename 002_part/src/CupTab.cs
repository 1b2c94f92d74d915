/*
 * Checks the CupRelease guide flag once, in Awake only; if it is unset and a BoxCollider exists,
 * the collider is disabled and nothing here re-enables it.
 */
using UnityEngine;

// カップ開放のガイドが済むまでタブのタップを無効にするスクリプト
public class CupTab : MonoBehaviour
{
	void Awake (){
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		if( !ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.CupRelease ) )
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if( box != null )
			{
				box.enabled = false;
			}
		}
	}
}
