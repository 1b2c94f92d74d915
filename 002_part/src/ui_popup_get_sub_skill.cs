/*
 * Fills a popup with one panel per sub skill id, stacking each panel below the last by its
 * measured height. It then recentres the group and resizes the popup to fit.
 */
using UnityEngine;

public class ui_popup_get_sub_skill : OneButtonPopup
{
    public GameObject	skill_panel_parent;

    public void Init( int[] sub_skill_list )
    {
        AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_STUDYABROAD_RESULT_EFFECT);

        float	new_y = 0f;
        foreach( int skill_id in sub_skill_list )
        {
            GameObject	instance = NGUITools.AddChild( skill_panel_parent, Resources.Load("Prefabs/UI_Parts/StudyAbroad/SubSkillPanel") as GameObject );
            instance.GetComponent<SubSkillPanel>().Init( skill_id );

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds( skill_panel_parent.transform, instance.transform );
        
            instance.transform.localPosition = new Vector3( 0f, new_y, 0f );

            new_y -= bounds.size.y;
        }

        Bounds	parent_bounds = NGUIMath.CalculateRelativeWidgetBounds( skill_panel_parent.transform );
        // Moving by the negated bounds centre centres the stacked panels on the parent's origin,
        // shifted up 12 units.
        skill_panel_parent.transform.localPosition = new Vector3( 0f, -parent_bounds.center.y + 12f, 0f );

        GetComponent<ResizePopup>().SizeToFit();
    }
}
