/*
 * Spawns result effect prefabs loaded from Resources as NGUI children of this object and attaches
 * the caller's callback, which each effect invokes when destroyed. The win, draw and lose effects
 * start their own coroutine in Start. The assho effect is started explicitly: with stock data it
 * plays the ball reveal, and without it only the banner and tap wait.
 */
using UnityEngine;

public class ResultEffectManager : MonoBehaviour
{
	public PanelStockBoxManager stockBoxManager;
	
	public void CreateAsshoEffect(LdbGame.Stock stockInfo, int stock_count, ResultEffect.OnFinished _delegate = null)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/AsshoEffect") as GameObject);
		go.GetComponent<ResultEffect>().onFinished = _delegate;
		// StartAction runs right after instantiation, before the component's Start has created the
		// effect camera.
		go.GetComponent<AsshoEffect>().StartAction(stockInfo, stock_count);
	}
	
	public void CreateAsshoEffect(ResultEffect.OnFinished _delegate = null)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/AsshoEffect") as GameObject);
		go.GetComponent<ResultEffect>().onFinished = _delegate;
		go.GetComponent<AsshoEffect>().StartAction();
	}
	
	public void CreateWinEffect(ResultEffect.OnFinished _delegate = null)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/WinEffect") as GameObject);
		go.GetComponent<ResultEffect>().onFinished = _delegate;
	}
	
	public void CreateDrawEffect(ResultEffect.OnFinished _delegate = null)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/DrawEffect") as GameObject);
		go.GetComponent<ResultEffect>().onFinished = _delegate;
	}
	
	public void CreateLoseEffect(ResultEffect.OnFinished _delegate = null)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/LoseEffect") as GameObject);
		go.GetComponent<ResultEffect>().onFinished = _delegate;
	}
	
	public void CreateRetryPopup(RetryPopupManager.OnFinished _delegate = null, int retryCount = 0)
	{
		var go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Game/RetryPopupManager") as GameObject);
		go.GetComponent<RetryPopupManager>().onFinished = _delegate;
		// The retry popup receives the stock box manager and the retry count, which defaults to 0.
		go.GetComponent<RetryPopupManager>().Action(stockBoxManager, retryCount);
	}
}
