/*
 * Builds a row of page indicator circles under pageTable and marks the current page by giving its
 * circle circleColorLight and every other circle circleColorDark. Init must run before NextPage or
 * PrevPage, because they index the pages list it fills; it also resets the current page to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageControl : MonoBehaviour {
	
	public GameObject		pageControlCirclePrefab;
	public GameObject		pageTable;
	public int				numberOfPages;
	public Color			circleColorLight;
	public Color			circleColorDark;
	
	private	int				currentPageIndex	= 0;
	
	private	List<GameObject>		pages = null;
	
	public PageControl () {}
	
	
	
	
	
	
	
	void		Awake()
	{
		
	}
	
	
	// Use this for initialization
	void		Start ()
	{
	}
	
	// Update is called once per frame
	void		Update ()
	{
	
	}
	
	
	public void	Init(int numPages)
	{
		this.numberOfPages		= numPages;
		this.currentPageIndex	= 0;
		
		if (this.pages == null)
		{
			this.pages			= new List<GameObject>();
		}
		pages.Clear();
		
		
		// Old circles are found by their PageCircle component and destroyed at once, so only the
		// new circles remain as children when the table is repositioned.
		PageCircle[]	circles = pageTable.GetComponentsInChildren<PageCircle>();
		foreach (PageCircle circle in circles)
		{
			GameObject.DestroyImmediate(circle.gameObject);
		}
		
		
		for (int i = 0; i < this.numberOfPages; ++i)
		{
			GameObject	aPageControlCircle		= NGUITools.AddChild(pageTable, this.pageControlCirclePrefab);
			aPageControlCircle.name				= "Page " + i;
			
			UISprite	pageControlCircleSprite	= aPageControlCircle.GetComponentInChildren<UISprite>();
			pageControlCircleSprite.color		= this.circleColorDark;;
			
			this.pages.Add(aPageControlCircle);
		}
		
		
		UITable	pageTable_uiTable		= pageTable.GetComponent<UITable>();
		// Asks the UITable to lay out its children again, which places the newly added circles.
		pageTable_uiTable.repositionNow	= true;
		
		// numPages must be at least 1: with 0 circles the pages list is empty and reading index 0
		// throws.
		GameObject	firstPage				= this.pages[this.currentPageIndex];
		UISprite	firstPageCircle			= firstPage.GetComponentInChildren<UISprite>();
		firstPageCircle.color				= this.circleColorLight;;
	}
	
	
	
	
	
	
	
	
	
	
	
	public void	NextPage()
	{
		// Stops at the last page. With 3 pages and index 2, Min gives 3, the check fails and
		// nothing changes.
		int		nextPageIndex	= Mathf.Min(this.numberOfPages, this.currentPageIndex + 1);
		
		if (nextPageIndex < this.numberOfPages)
		{
			GameObject	currentPage			= this.pages[this.currentPageIndex];
			UISprite	currentPageCircle	= currentPage.GetComponentInChildren<UISprite>();
				currentPageCircle.color = this.circleColorDark;
			
			GameObject nextPage		= this.pages[nextPageIndex];
			UISprite	nextPageCircle	= nextPage.GetComponentInChildren<UISprite>();
				nextPageCircle.color	= this.circleColorLight;
			
			this.currentPageIndex		= nextPageIndex;
		}
	}
	
	public void	PrevPage()
	{
		// Max keeps the index at 0 or above, so on page 0 the same circle is darkened and then lit
		// again, and the index stays 0.
		int		prevPageIndex	= Mathf.Max(0, this.currentPageIndex - 1);
		
		if (prevPageIndex > -1)
		{
			GameObject	currentPage			= this.pages[this.currentPageIndex];
			UISprite	currentPageCircle	= currentPage.GetComponentInChildren<UISprite>();
			currentPageCircle.color 		= this.circleColorDark;

			GameObject prevPage= this.pages[prevPageIndex];
			UISprite	prevPageCircle	= prevPage.GetComponentInChildren<UISprite>();
			prevPageCircle.color 		= this.circleColorLight;

			this.currentPageIndex			= prevPageIndex;
		}
	}

}
