/*
 * Builds the invitation bonus list from the LdbInvite table. It writes the invited count into the
 * header, adds a banner per reward with arrows between them, and repositions both grids. The
 * background and box collider are then stretched to the new height. onInitialized fires once at
 * the end and is cleared, so it must be set again before any later Init.
 */
using UnityEngine;

public class InvitationBonusBannerManager : MonoBehaviour {
	public delegate void OnInitialized();
	public OnInitialized onInitialized = null;
	public GameObject background;
	public UILabel invitationNumLabel;
	public GameObject invitationBonusBannerPrefab;
	public GameObject invitationBonusBannerParent;
	public GameObject arrowPrefab;
	public GameObject arrowParent;

	public void Init()
	{
		LdbInvite table = LDBManager.Instance.GetTable<LdbInvite>();
		// The label's current text is the format string, so the count replaces its {0}
		// placeholder.
		invitationNumLabel.text = string.Format(invitationNumLabel.text, table.Invite_num);

		for (int i = 0; i < table.Rewards.Length; ++i) {
			var reward = table.Rewards[i];
			var obj = NGUITools.AddChild(invitationBonusBannerParent, invitationBonusBannerPrefab);
			obj.GetComponent<InvitationBonusBanner>().Init(
				reward.name,
				reward.description,
				reward.banner_id,
				reward.people_num,
				reward.is_ninme_ikou,
				(table.Invite_num >= reward.people_num));
			// n rewards give n - 1 arrows, one between each pair of consecutive banners.
			if (i < table.Rewards.Length - 1) NGUITools.AddChild(arrowParent, arrowPrefab);
		}
		invitationBonusBannerParent.GetComponent<UIGrid>().Reposition();
		arrowParent.GetComponent<UIGrid>().Reposition();

		var bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		background.transform.localScale = new Vector3(background.transform.localScale.x, bounds.size.y + 30f, background.transform.localScale.z);

		// Bounds are measured again because the background rescale above can change them.
		bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		var collider = GetComponent<BoxCollider>();
		if (collider != null)
		{
			collider.size = new Vector3(collider.size.x, bounds.size.y, collider.size.z);
			// Moving the center down by half the height puts the collider's top edge at this
			// object's origin.
			collider.center = new Vector3(collider.center.x, -bounds.size.y * 0.5f, collider.center.z);
		}

		if (onInitialized != null) { onInitialized(); onInitialized = null; }
	}
}
