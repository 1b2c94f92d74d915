/*
 * Serialized asset holding an exp array for one growth_type value.
 */
using UnityEngine;

[System.Serializable]
public class ExpTable : ScriptableObject
{
	public int growth_type;
	public int[] exp;
}
