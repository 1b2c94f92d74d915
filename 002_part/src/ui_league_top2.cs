/*
 * Hosts the league screen with two tabs, league and competition. The static currentTab survives
 * screen reloads; a tab tap sets it and reloads this same sequence through ForceChangeSequence,
 * and Awake then activates only the matching panel and initialises its manager. The competition
 * tab is forced back to league whenever the competition event is inactive or finished. After the
 * transition, the league panel's manager decides when back is enabled; the competition tab enables
 * it at once.
 */
using UnityEngine;

public class ui_league_top2 : SeqBase
{
    /// <summary>
    /// Static so the chosen tab persists across ForceChangeSequence reloads and later visits to
    /// this screen.
    /// </summary>
    public static TabType currentTab = TabType.League;

    public GameObject LeagueTab;
    public GameObject CompetitionTab;
    public GameObject LeaguePanel;
    public GameObject CompetitionPanel;
    
    /// <summary>
    /// Line colors per tab: index 0 for the league tab, index 1 for the competition tab.
    /// </summary>
    public Color[] TAB_LINE_COLOR;

	public LeaguePanelManager leaguePanelManager;
	public CompetitionPanelManager competitionPanelManager;

	//-------------------------------------------------
	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
        
		on_back_button = TouchBackButton;
		DisableBackButton();

		SwitchEffectManager.Instance.comp_in_func = OnSequenceChangeFinish;

        LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
        // Checked before building so a stored Competition tab cannot open after the event ends.
        if(!ldbEvent.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || ldbEvent.IsEventFinished(LdbEvent.Event_Type.Competition))
        {
            if(currentTab == TabType.Competition){currentTab = TabType.League;}
        }

        if(currentTab == TabType.League)
        {
            LeaguePanel.SetActive(true);
            CompetitionPanel.SetActive(false);
            leaguePanelManager.Init();
            ChangeTab(TabType.League);
        }
        else if(currentTab == TabType.Competition)
        {
            LeaguePanel.SetActive(false);
            CompetitionPanel.SetActive(true);
            competitionPanelManager.Init();
            ChangeTab(TabType.Competition);
        }
	}

    private void OnSequenceChangeFinish()
    {
		SwitchEffectManager.Instance.comp_in_func = null;
        if(currentTab == TabType.League)
        {
            // The league panel takes over the post-transition flow, including re-enabling back.
            leaguePanelManager.OnSequenceChangeFinish();            
        }
        else
        {
            EnableBackButton();
        }
    }
    

	private void TouchBackButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		// もらった報酬の表記を更新
		GetComponent<LeagueTutorial>().Clear();
		TouchBackMyPage();
	}

	private void TouchLeagueTab()
	{
		if(SequenceManager.Instance.IsChanging()) return;
        // Tapping the tab that is already active does nothing.
        if(currentTab == TabType.League) return;
        currentTab = TabType.League;
        ForceChangeSequence("ui_league_top2");
	}


	private void TouchCompetitiondTab()
	{
		if(SequenceManager.Instance.IsChanging()) return;
        if(currentTab == TabType.Competition) return;

        LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
        LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
        // Two checks come before switching: the event must be running, then the release guide flag
        // must be set; each failure only shows a message popup.
        if(!ldbEvent.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || ldbEvent.IsEventFinished(LdbEvent.Event_Type.Competition))
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_message>().SetTitle("対抗戦期間外です", false, 0);
            popup.GetComponent<ui_popup_message>().SetMessage("現在対抗戦は開催しておりません。\n次回開催までお待ちください。");
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else if(!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.CompetitionRelease))
        {            
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_message>().message.text = "クラブレベルを１０にして対抗戦を解禁せよ！";
            popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false, 0);
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else
        {
            currentTab = TabType.Competition;
            ForceChangeSequence("ui_league_top2");
        }
	}

    public enum TabType
    {
        League,
        Competition
    }

    private void ChangeTab(TabType type)
    {
        if(type == TabType.League)
        {
            // The selected tab is moved forward to z -1 and its collider is disabled so it cannot
            // be tapped again; the other tab is grey and tappable.
            LeagueTab.transform.localPosition = new Vector3(0, 0, -1);
            CompetitionTab.transform.localPosition = Vector3.zero;
            ChangeColor(LeagueTab, Color.white, 0);
            ChangeColor(CompetitionTab, Color.grey, 1);
            LeagueTab.GetComponentInChildren<BoxCollider> ().enabled = false;
            CompetitionTab.GetComponentInChildren<BoxCollider>().enabled = true;            
        }
        else if(type == TabType.Competition)
        {
            LeagueTab.transform.localPosition = Vector3.zero;
            CompetitionTab.transform.localPosition = new Vector3(0, 0, -1);
            ChangeColor(LeagueTab, Color.grey, 0);
            ChangeColor(CompetitionTab, Color.white, 1);
            LeagueTab.GetComponentInChildren<BoxCollider> ().enabled = true;
            CompetitionTab.GetComponentInChildren<BoxCollider>().enabled = false;
        }
    }
    
    private void ChangeColor(GameObject go, Color color, int lineColorIndex)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            // Widgets named "Line" keep their own tab color tinted componentwise by the given
            // color. For example, grey (0.5, 0.5, 0.5, 1) halves the line's RGB and keeps its
            // alpha, and white leaves it unchanged. All other widgets take the color as given.
            if (widget.name.Equals("Line"))
            {
                Color targetColor = TAB_LINE_COLOR[lineColorIndex];
                targetColor.r *= color.r;
                targetColor.g *= color.g;
                targetColor.b *= color.b;
                targetColor.a *= color.a;
                widget.color = targetColor;
            }
            else
            {
                widget.color = color;
            }
        }
    }

    public void EnableBackSequence(bool _enable)
    {
        if (_enable) {
            // Passing false clears the handler so back does nothing until it is enabled again.
            on_back_button = TouchBackButton;
        } else {
            on_back_button = null;
        }
    }
}
