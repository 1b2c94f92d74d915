/*
 * Serializable record of a cue sheet's file names, raw bytes and loaded handle; IsLoading stays
 * true while acb is null.
 */
using UnityEngine;


[System.Serializable]
public class CriAtomCueSheet
{
	public string name = string.Empty;


	public string acbFile = string.Empty;
	public string awbFile = string.Empty;


	public CriAtomExAcb acb;


	internal byte[] acbData;
	internal byte[] awbData;


	public bool IsLoading {
		get { return acb == null; }
	}
}
