/*
 * Holds two groups of integer codes, each starting at 0, plus bracketed hex color tags for label
 * text; the class declares only constants.
 */
using UnityEngine;

public class BannerConstants : MonoBehaviour
{
	public const int NORMAL = 0;
	public const int NEW = 1;
	public const int CLEARED = 2;
	public const int LOCKED = 3;
	
	public const int NONE = 0;
	public const int EXP_2Times = 1;
	public const int RARE_PLAYER = 2;
	
	//文字色
	public const string BASIC_BLUE = "[001580]";
	public const string BASIC_RED = "[ff0000]";
	
	public const string TP_BLUE = "[33ddff]";
	public const string FRIEND_BLUE = "[0055ff]";
	public const string NON_FRIEND_GREEN = "[00b200]";
}
