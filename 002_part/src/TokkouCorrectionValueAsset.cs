/*
 * One row of the correction table; the manager stores it at slot level minus one.
 */
using UnityEngine;

[System.Serializable]
public class TokkouCorrectionValueAsset : ScriptableObject
{
	public int level;
	public int correction_value;
}
