/*
 * Serialized asset pairing one index with a hair name string.
 */
using UnityEngine;

[System.Serializable]
public class HairNameMasterAsset : ScriptableObject
{
	public int index;
	public string name;
}
