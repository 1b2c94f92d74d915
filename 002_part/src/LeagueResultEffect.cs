/*
 * Base for league result effects. Subclasses run timed steps through _wait, which adds up frame
 * time until it reaches the shared waitTime, and they finish through TouchEffectNextButton, whose
 * destroy raises onFinish from OnDestroy.
 */
using UnityEngine;
using System.Collections;

public abstract class LeagueResultEffect : MonoBehaviour
{
	public delegate void OnFinish();
	public OnFinish onFinish;
	
	public GameObject background;
	public GameObject guideline;
	public GameObject nextButton;
	
	protected float waitTime;
	bool isTouched;
	
	protected void Init()
	{
		background.SetActive(true);
		guideline.SetActive(true);
	}
	
	/// <summary>
	/// onFinish fires only when the destruction came through TouchEffectNextButton.
	/// </summary>
	protected void OnDestroy()
	{
		if (isTouched == true && onFinish != null)
		{
			onFinish();
		}
	}
	
	protected virtual void Skip()
	{
		waitTime = 0f;
	}
	
    protected virtual void TouchEffectNextButton()
    {
        isTouched = true;
		Destroy(gameObject);
    }
	
	
	
	protected IEnumerator _wait()
	{
		for (float delta = 0f; delta < waitTime; delta += Time.deltaTime)
		{
			yield return 0;
		}
	}
	
}
