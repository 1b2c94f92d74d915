/*
 * Controls the stock box panel: it slides mGoBase between a hidden y and a shown y with iTween,
 * and forwards stock list queries and updates to a PlayerPlateManager. Awake must run before
 * appear, disappear or disapperImmidiate, because they read the two positions it computes. Most
 * forwarding methods return a default value or do nothing when mPlPlatMan is unset.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelStockBoxManager : PanelManagerBase
{
    public  GameObject          mGoBase;
    public  PlayerPlateManager  mPlPlatMan;
    public  UISprite            baseSprite;

    /// <summary>
    /// The hidden y is the start position read in Awake. The shown y sits lower by the base
    /// sprite's local y scale, e.g. base 300 with scale 120 shows at 180.
    /// </summary>
    private float               basePosY;
    private float               showPosY;

    // Use this for initialization
    void Awake () {
        basePosY = mGoBase.transform.localPosition.y;
        showPosY = basePosY - baseSprite.transform.localScale.y;
    }

    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // ストック一覧を設定する
    public void Initialize(List<LdbGame.Stock> stocks,  List<int> stockCounts)
    {
        if (null != mPlPlatMan)
        {
            mPlPlatMan.Initialize(stocks, stockCounts);
        }
    }

    // 選手追加するアイコンを取得する
    public GameObject GetIconGoAtAddMember()
    {
        GameObject go = null;
        if (null != mPlPlatMan)
        {
            go = mPlPlatMan.GetIconGoAtAddMember();
        }
        return go;
    }
    public GameObject GetIconGoAtAddMember(LdbGame.Stock stock)              // IDを指定して取得
    {
        GameObject go = null;
        if (null != mPlPlatMan)
        {
            go = mPlPlatMan.GetIconGoAtAddMember(stock);
        }
        return go;
    }

    // IDが合致するオブジェクトを返す
    public GameObject GetTargetObject(LdbGame.Stock stock)
    {
        GameObject go = null;
        if (null != mPlPlatMan)
        {
            go = mPlPlatMan.GetTargetObject(stock);
        }
        return go;
    }

    // stockの選手が何人いるか返す
    public int IsOverlapStocks(LdbGame.Stock stock)
    {
  
        return mPlPlatMan.IsOverlapStocks(stock);
    }
    // 該当した選手がいる数
    public int CountStock(LdbGame.Stock stock)
    {
        // A missing plate manager counts as zero matching players.
        return ((mPlPlatMan == null) ? 0 : mPlPlatMan.CountStock(stock));
    }

    // 選手追加
    public void AddStock(LdbGame.Stock stock, int stockCount)
    {
        if (null != mPlPlatMan)
        {
            mPlPlatMan.AddStock(stock, stockCount);
            // The new stock's icon is refreshed right after it is added, with false as the second
            // argument, unlike the true passed after a sorting exit.
            mPlPlatMan.AppdateIcon(stock, false);
        }
    }

    // 内容入れ替え中か
    public bool IsFading()
    {
        if (null == mPlPlatMan)
        {
            // A missing plate manager reports as still fading, so a caller waiting for IsFading to
            // clear keeps waiting.
            return true;
        }
        return mPlPlatMan.IsFading();
    }

    // 出現
    public void appear()
    {
        // Any running tween on mGoBase is stopped first so that overlapping appear and disappear
        // calls do not fight. ignoretimescale keeps the 0.5 s slide running even when time is
        // scaled to zero.
        iTween.Stop(mGoBase);
        iTween.MoveTo(mGoBase, iTween.Hash("time", 0.5f, "y", showPosY, "islocal", true, "ignoretimescale", true));
    }
    // 退場
    public void disappear(bool sort = true)
    {
        iTween.Stop(mGoBase);
        // With sort true, the icons are refreshed through OnDisappearComplete only after the slide
        // has finished. With false, nothing follows the move.
        if (sort)
        {
            iTween.MoveTo(mGoBase, iTween.Hash("time", 0.5f, "y", basePosY, "islocal", true, "oncomplete", "OnDisappearComplete", "oncompletetarget", gameObject, "ignoretimescale", true));
        }
        else
        {
            iTween.MoveTo(mGoBase, iTween.Hash("time", 0.5f, "y", basePosY, "islocal", true, "ignoretimescale", true));
        }
    }
    public void disapperImmidiate()
    {
        // Stops any slide and snaps to the hidden y at once, without the OnDisappearComplete
        // refresh.
        iTween.Stop(mGoBase);
        Vector3 vec = mGoBase.transform.localPosition;
        vec.y = basePosY;
        mGoBase.transform.localPosition = vec;
    }

    private void OnDisappearComplete()
    {
        mPlPlatMan.AppdateIcon(null, true);
    }

    // 退場中のアイコンをスライドさせる
    public void SlideIcon(float duration)
    {
        mPlPlatMan.SlideIcon(duration);
    }
}
