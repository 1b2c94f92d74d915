/*
 * Drives a Unity panel that shows money, cost, medal, player-count and team-cost labels above a
 * player selection list, and changes which labels are visible for each screen mode. Start
 * refreshes the selection view, fills the money label from the LdbUser table and sets the cost
 * label to zero. After that, Update rewrites the money label every frame while that label is
 * active. SetScreenUI first shows or hides every direct child, then applies each mode's own on/off
 * choices, and finally shows or hides the main setting's selecting button based on isDefault.
 * SetSelectionViewSetting sets isDefault from PlayerSorter.
 */
using UnityEngine;

public class IKB_SortPanel : MonoBehaviour
{
	public GameObject moneyLabel;
	public GameObject moneyTitleLabel;
	public GameObject medalLabel;
	public GameObject medalTitleLabel;
	public GameObject costLabel;
	public GameObject costTitleLabelIkusei;
	public GameObject costTitleLabelKakusei;
	public GameObject costTitleLabelSkillSyuutoku;
	public GameObject numPlayerTitle;
	public GameObject numPlayer;
	public GameObject numPlayerSlash;
	public GameObject numPlayerTotal;
	public GameObject numSelectionToSell;
	public GameObject moneyBase;
	
	/// <summary>
	/// SetSelectionViewSetting uses this without a null check, so it must be assigned before Start
	/// runs.
	/// </summary>
	public PlayerSelectionViewController	selection_view_ctrl;

	public UILabel	teamCostLabel;
	/// <summary>
	/// Format string that receives cost as {0} and costMax as {1}.
	/// </summary>
	public string	TEXT_TEAMCOST_FORMAT;
	
	/// <summary>
	/// Set from PlayerSorter.IsDefaultSetting() on each selection refresh and read at the end of
	/// SetScreenUI: true hides the selecting button, false shows it.
	/// </summary>
	public bool isDefault = true;
 	
 	
	/// <summary>
	/// The selection view is set up first, so isDefault is current before anything else on the
	/// panel uses it.
	/// </summary>
	void Start()
	{
        SetSelectionViewSetting();
        InitMoney();
        InitCost();
    }
    
    void Update()
    {
        // Skips the frame when the label is unassigned or inactive, or LDBManager does not exist
        // yet, so hidden money costs no table lookup.
        if(moneyLabel && moneyLabel.activeSelf && LDBManager.Instance != null )
		{
			int money		= LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
			UILabel label	= moneyLabel.GetComponent<UILabel>();
			label.text		= money.ToString();
		}
    }
    
    
	void InitMoney()
	{
		// Logs and stops, so no money text is written when the label is missing.
		if (moneyLabel == null)
		{
			print ("Script IKB_SortPanel: moneyLabel is not set.");
			return;
		}
		
		UILabel label = (moneyLabel != null) ? moneyLabel.GetComponent<UILabel>() : null;

		if (label != null)
		{
			// Unlike Update, this reads LDBManager.Instance without checking it, so the manager
			// must exist by the time Start runs.
			string txt = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney().ToString();
			label.text = txt;
		}
	}

    void InitCost()
	{
		UILabel label = (costLabel != null) ? costLabel.GetComponent<UILabel>() : null;
		
		if(label != null)
		{
			// The cost text starts at "0" until other code writes a value.
			label.text = "0";
		}
	}
	
	/// <summary>
	/// With a format such as "{0}/{1}", cost 12, costMax 20 and costMaxBonus 3 give "12/20
	/// [FF8800]+3", where the bonus is in NGUI's orange colour tag. A bonus of 0 or less adds
	/// nothing.
	/// </summary>
	public void SetTeamCostLabel(int cost, int costMax, int costMaxBonus)
	{
		teamCostLabel.text		= string.Format(TEXT_TEAMCOST_FORMAT, cost, costMax) + (0 < costMaxBonus ? " [FF8800]+" + costMaxBonus : string.Empty);
	}
	
	public void ShowAllChildren()
	{
		// Walks only the direct children of this transform; deeper objects keep their own active
		// flags.
		foreach (Transform child in this.transform)
		{
			child.gameObject.SetActive(true);
		}
	}
	
	public void HideAllChildren()
	{
		foreach (Transform child in this.transform)
		{
			child.gameObject.SetActive(false);
		}
	}
	
	public void SetScreenUI(IKB_MainSetting.ScreenMode screenMode)
	{
		print("IKB_SortPanel: screenMode" + screenMode);
		
		switch(screenMode) {
        	
        	// None hides the whole panel and returns early, so the selecting-button update at the
        	// end does not run.
        	case IKB_MainSetting.ScreenMode.None: 
        		HideAllChildren();
        		return;
        	default:
        		// Every other mode first turns all children on, so the blocks below only switch
        		// off what their mode doesn't want; any child a block leaves out stays visible.
        		ShowAllChildren();
        		break;
			
        }

		
		// Growth screen shows the cost label with its own title and hides the other cost titles,
		// team cost, sell count and medals.
		if (screenMode == IKB_MainSetting.ScreenMode.Ikusei) {
			
			if (null != costLabel) {
                costLabel.SetActive (true);
				
            }
            
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (true);
            }
            
            if (null != costTitleLabelKakusei) {
                costTitleLabelKakusei.SetActive (false);
            } 
            
            if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (false);
            }
            
            
            if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
			
        	// The medal pair is hidden only if both references are set; if either one is missing,
        	// both keep their active state.
        	if (medalLabel != null && medalTitleLabel != null)
			{
				medalTitleLabel.SetActive (false);
				medalLabel.SetActive (false);
			} 
        	
        	
		}
		
		// Works like the Ikusei block but shows the Kakusei cost title, and checks the two medal
		// objects separately.
		if (screenMode == IKB_MainSetting.ScreenMode.Kakusei) {
			
			if (null != costLabel) {
				costLabel.SetActive (true);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (true);
			}
            
            if (null != costTitleLabelIkusei) {
                costTitleLabelIkusei.SetActive (false);
            } 
            
            if (null != costTitleLabelSkillSyuutoku) {
                costTitleLabelSkillSyuutoku.SetActive (false);
            }
            
            
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
			if( null != medalTitleLabel ) {
				medalTitleLabel.SetActive( false );
            }
            if( null != medalLabel ) {
				medalLabel.SetActive( false );
            }
        	
		}
		
		
		// The sell screen hides every cost label and shows the sell-count and medal labels
		// instead.
		if (screenMode == IKB_MainSetting.ScreenMode.Baikyaku) {
			
			if (null != costLabel) {
				costLabel.SetActive (false);
			}
			
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (false);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (false);
			}
			
			if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (false);
			}
			
			
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(true);
            }
            
            if( null != medalTitleLabel ) {
				medalTitleLabel.SetActive( true );
            }
            if( null != medalLabel ) {
				medalLabel.SetActive( true );
            }
        	
		}
		
		
		// Only this mode turns the team-cost label on, and it also hides the money label and money
		// title.
		if (screenMode == IKB_MainSetting.ScreenMode.Touroku) {
			
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(true);
            }
			
			if(moneyLabel != null) {
				moneyLabel.SetActive(false);
			}
			
			if(moneyTitleLabel != null) {
				moneyTitleLabel.SetActive(false);
			}
			
			
			if (null != costLabel) {
				costLabel.SetActive (false);
			}
			
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (false);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (false);
			}
			
			if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (false);
			}
			
			
			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
            if( null != medalTitleLabel ) {
				medalTitleLabel.SetActive( false );
            }
            if( null != medalLabel ) {
				medalLabel.SetActive( false );
            }
    	}
    	
    	
    	// Shows the cost label with the skill title and hides the other titles, team cost, sell
    	// count and medals.
    	if (screenMode == IKB_MainSetting.ScreenMode.SkillSyuutoku) {
			
			if (null != costLabel) {
				costLabel.SetActive (true);
			}
			
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (false);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (false);
			}
			
			if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (true);
			}
			
			
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
            if( null != medalTitleLabel ) {
				medalTitleLabel.SetActive( false );
            }
            if( null != medalLabel ) {
				medalLabel.SetActive( false );
            }
        	
		}
		
		
		//------ ScreenModeSelectPlayer ---------
		if (screenMode == IKB_MainSetting.ScreenMode.SAPlayerSelect) {
			if (null != costLabel) {
				costLabel.SetActive (false);
			}
			
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (false);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (false);
			}
			
			if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (false);
			}
			
			
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
            
			if(moneyLabel != null) {
				moneyLabel.SetActive(false);
			}
			
			if(moneyTitleLabel != null) {
				moneyTitleLabel.SetActive(false);
			}
			
			
			if (null != moneyBase) {
                moneyBase.SetActive (false);
			}

		}
		
		
		//------ ScreenModeArenaSelectPlayer ---------
		if (screenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect) {
			if (null != costLabel) {
				costLabel.SetActive (false);
			}
			
			if (null != costTitleLabelIkusei) {
				costTitleLabelIkusei.SetActive (false);
			}
			
			if (null != costTitleLabelKakusei) {
				costTitleLabelKakusei.SetActive (false);
			}
			
			if (null != costTitleLabelSkillSyuutoku) {
				costTitleLabelSkillSyuutoku.SetActive (false);
			}
			
			
			if(null != teamCostLabel) {
			   teamCostLabel.gameObject.SetActive(false);
            }

			
			if(null != numSelectionToSell) {
			   numSelectionToSell.SetActive(false);
            }
            
            
			if(moneyLabel != null) {
				moneyLabel.SetActive(false);
			}
			
			if(moneyTitleLabel != null) {
				moneyTitleLabel.SetActive(false);
			}
			
			
			if (null != moneyBase) {
                moneyBase.SetActive (false);
			}
		}


        // Runs for every mode except None.
        if (isDefault == false){
        	IKB_MainSetting.Instance.ShowSelectingButton (true);
        	
        } else {
			IKB_MainSetting.Instance.ShowSelectingButton (false);
			
		}
		
	}
	

	/// <summary>
	/// Sorting only re-runs the selection refresh, which also updates isDefault.
	/// </summary>
	public void SortTeamMembers()
	{
		SetSelectionViewSetting ();
		
	}
    
    public void SetSelectionViewSetting()
    {
  		// Updated before the view is rebuilt, so the next SetScreenUI call sees the current sort
  		// setting.
  		isDefault = PlayerSorter.IsDefaultSetting();
        
		// Init and SetSelectionView run together on every refresh, not only the first.
		selection_view_ctrl.Init();
		selection_view_ctrl.SetSelectionView();
		

		
    }

    
    void CleanTeamMembers()
    {
    }

}
