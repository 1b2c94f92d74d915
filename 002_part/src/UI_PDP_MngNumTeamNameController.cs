/*
 * Fills three NGUI labels with a management number, a country name and a team name. Awake finds
 * each label by child name, and Init writes the texts and shrinks either name label horizontally
 * when it would be wider than the name area.
 */
using UnityEngine;

public class UI_PDP_MngNumTeamNameController : MonoBehaviour 
{
    private GameObject go_manage_number;
    private UILabel label_manage_number;
    private GameObject go_team_name;
    private UILabel label_team_name;
    private GameObject go_country_name;
    private UILabel label_country_name;

    /// <summary>
    /// Width limit for the name labels, compared with localScale.x times relativeSize.x.
    /// </summary>
    private const float NAME_AREA_WIDH = 310f;
    
    void Awake()
    {
	    Transform child;

        // Each lookup is optional; a missing child leaves its label null, and Init then skips that
        // label.
        child = transform.Find("Label_Num");
        if (null != child)
        {
            go_manage_number = child.gameObject;
        }
        if (null != go_manage_number)
        {
            label_manage_number = go_manage_number.GetComponent<UILabel>();
        }

        child = transform.Find("Label_Country");
        if (null != child)
        {
            go_country_name = child.gameObject;
        }
        if (null != go_country_name)
        {
            label_country_name = go_country_name.GetComponent<UILabel>();
        }

        child = transform.Find("Label_Name");
        if (null != child)
        {
            go_team_name = child.gameObject;
        }
        if (null != go_team_name)
        {
            label_team_name = go_team_name.GetComponent<UILabel>();
        }
    }

    public void Init(int master_id, string team_name, long nationalityID) 
    {
        if (null != label_manage_number)
        {
            // Pads to at least six digits: 42 gives "d6" and "No.000042", while 1234567 has seven
            // characters, gives "d7" and prints unpadded.
            string decimal_string = "d" + (master_id.ToString().Length > 6 ? master_id.ToString().Length.ToString() : "6");
            label_manage_number.text = "No." + master_id.ToString(decimal_string);
        }
        if (null != label_country_name)
        {
            label_country_name.text = LdbNationality.country_name[nationalityID].name;
            Vector3 check_scele = label_country_name.transform.localScale;
            // Only x is scaled, so text is squeezed, not shrunk evenly. Example: scale 1 and
            // relativeSize 400 exceed 310, rate is 0.775, and the new scale 0.775 makes the width
            // exactly 310. Scale is never raised again, so a later shorter name keeps the reduced
            // scale.
            if (NAME_AREA_WIDH < check_scele.x * label_country_name.relativeSize.x)
            {
                float rate = NAME_AREA_WIDH / (check_scele.x * label_country_name.relativeSize.x);
                check_scele.x = check_scele.x * rate;
                label_country_name.transform.localScale = check_scele;
            }
        }
        if (null != label_team_name)
        {
            // Same width fit as the country label, applied to the team name.
            label_team_name.text = team_name;
            Vector3 check_scele = label_team_name.transform.localScale;
            if (NAME_AREA_WIDH < check_scele.x * label_team_name.relativeSize.x)
            {
                float rate = NAME_AREA_WIDH / (check_scele.x * label_team_name.relativeSize.x);
                check_scele.x = check_scele.x * rate;
                label_team_name.transform.localScale = check_scele;
            }
        }
    }
}
