/*
 * Serialized asset holding one text entry; TextMasterManager stores its text at array slot index.
 */
using UnityEngine;

[System.Serializable]
public class TextMasterAsset : ScriptableObject
{
	public int index;
	public string text;
}
