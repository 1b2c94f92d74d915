/*
 * The badge count is the number of study abroad slots whose time span to full is below zero.
 */
using System;
using UnityEngine;

public class MyPageStudyAbroadBadge : BadgeGenerator {

	protected override int GetNumber ()
	{
		int num = 0;
		LdbStudyAbroad studyAbroad = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		
		for( int i = 0; i < studyAbroad.GetSlotNum(); i++ )
		{
			if( studyAbroad.GetTimeSpanToFull(i) < TimeSpan.Zero )
			{
				num++;
			}
		}
		
		return num;
	}
}
