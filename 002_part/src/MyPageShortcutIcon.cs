/*
 * Base for my-page shortcut icons with badges. Start sets the badge offset before the base Start
 * runs, then enables the BackGround child's TweenPosition when hasNewInformation returns true.
 */
using UnityEngine;

/// <summary>
/// このクラスを継承することでバッジの機能をもたせる
/// </summary>
public abstract class MyPageShortcutIcon : BadgeGenerator {
	
	/// <summary>
	/// ほかのシーンから初回遷移時に呼ばれるメソッド
	/// </summary>
	protected override void Start() {
		offset = MyPageConstants.BADGE_OFFSET;
        base.Start();

        if(true == hasNewInformation())
        {
            TweenPosition tweenPosition = transform.Find("BackGround").GetComponent<TweenPosition>();
            tweenPosition.enabled = true;
        }
	}
}
