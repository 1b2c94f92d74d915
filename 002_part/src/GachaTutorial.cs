/*
 * Drives a tutorial highlight of one ticket button on the gacha screen. SetFrameButton sizes a
 * frame to the button's collider, places it over the button in this object's space and shows it.
 * MoveButtonToFront moves the button's collider in z and stops the button from dragging its panel.
 * Fin turns off the mask collider, hides the frame and resets the button's z.
 */
using UnityEngine;

public class GachaTutorial : MonoBehaviour
{
    public Transform tr_ticket1_button;
    public BoxCollider col_ticket1_button;
    public UIDragPanelContents dpc_ticket1_button;
    public Transform tr_frame_button_pos;
    public Transform tr_frame_button_size;

    public BoxCollider col_mask;

    /// <summary>
    /// This z is used for the frame's local position and to reset the ticket button's z in Fin.
    /// </summary>
    private float pos_z_ticket1_button = -1.0f;


    public void ActivateMaskCollider( bool _activate )
    {
        if ( null != col_mask ) {
            col_mask.enabled = _activate;
        }
    }

    public void SetFrameButton()
    {
        if ( null != tr_ticket1_button && null != col_ticket1_button 
          && null != tr_frame_button_pos && null != tr_frame_button_size ) 
        {
            // ボタンコライダーサイズ適用.
            Vector3 size_vec = col_ticket1_button.size;
            tr_frame_button_size.localScale = size_vec;

            // Takes the local position of the button's sixth ancestor, treats it as a point in the
            // button's local space and converts it to world space; the next line maps it into this
            // object's local space.
            Vector3 tpos = tr_ticket1_button.TransformPoint(tr_ticket1_button.parent.parent.parent.parent.parent.parent.localPosition);
            tpos = base.transform.InverseTransformPoint(tpos);
            tpos.z = pos_z_ticket1_button;
            tr_frame_button_pos.localPosition = tpos;
            tr_frame_button_pos.gameObject.SetActive(true);
        }
    }

    public void MoveButtonToFront()
    {
        if ( null != tr_ticket1_button ) {
            BoxCollider collider = tr_ticket1_button.gameObject.GetComponent<BoxCollider>();

            Vector3 c = collider.center;
            // Only the collider's center moves; the button's transform and visuals stay where they
            // are.
            c.z = -7.0f;
            collider.center = c;
        }

        if ( null != dpc_ticket1_button ) {
            // With the drag contents disabled, dragging on the button no longer scrolls its panel.
            dpc_ticket1_button.enabled = false;
        }
    }

    public void Fin()
    {
        ActivateMaskCollider(false);

        if ( null != tr_frame_button_pos ) {
            tr_frame_button_pos.gameObject.SetActive(false);
        }

        if ( null != tr_ticket1_button ) {
            Vector3 lpos = tr_ticket1_button.localPosition;
            lpos.z = pos_z_ticket1_button;
            tr_ticket1_button.localPosition = lpos;
        }
    }
}
