/*
 * Locks the study abroad window until its tutorial release guide flag is set.
 */
using UnityEngine;

public class MyPageStudyAbroadWindow : MyPageWindow 
{
	protected override bool	IsReleased()
	{
		LdbTutorial ldbT = LDBManager.Instance.GetTable<LdbTutorial>();
		return ldbT.GetGuideFlag( LdbTutorial.GuideMode.StudyAbroadRelease ) ;
	}
}
