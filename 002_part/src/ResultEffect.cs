using UnityEngine;
using System.Collections;

/// <summary>
/// Base for result effects. Subclasses show guideText and poll waitEnd, which TouchScreen sets only
/// while guideText is active; destruction fires onFinished.
/// </summary>
public abstract class ResultEffect : MonoBehaviour
{
	public GameObject guideText;
	public float waitTime;
	protected bool waitEnd;
	
	public delegate void OnFinished();
	public OnFinished onFinished;
	
	protected abstract IEnumerator _action();

	protected void OnDestroy()
	{
		if(onFinished != null) {
			onFinished();
		}
	}
	
	protected void TouchScreen()
	{
		if(guideText.activeSelf) {
			waitEnd = true;	
		}
	}
}
