/*
 * Fills one invitation-reward banner in a single Init call. It sets the name and description,
 * shrinks the name to fit its frame, and requests and places the reward image through
 * BannerManager. It sets the people count by message and can swap in a suffix sprite with the
 * number moved beside it. It then centres or squeezes the count group and shows the mask when
 * asked. Every public reference must be assigned first.
 */
using UnityEngine;

public class InvitationBonusBanner : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public GameObject bonusImageParent;
	public GameObject peopleNumParent;
	public GameObject peopleNumber;
	public UISprite spr_ninme_ikou;
	public GameObject mask;

	public void Init(string name, string description, int image_id, int people_num, bool is_ninme_ikou, bool is_mask)
	{
		nameLabel.text = name;

		// 文字が框に収まらないなら、調整する.
		{
			const float nameFrameWidth = 258f;
			Vector3 localScale = nameLabel.transform.localScale;
			float width = localScale.x * nameLabel.relativeSize.x;
			if (nameFrameWidth < width)
			{
				// The label is squeezed on x only: a drawn width of 300 gives 258 / 300 = 0.86, so
				// it ends 258 wide.
				var scale = nameFrameWidth / (localScale.x * nameLabel.relativeSize.x);
				localScale.x = localScale.x * scale;
				nameLabel.transform.localScale = localScale;
			}
		}

		descriptionLabel.text = description;

		BannerManager.Instance.StartDownload(new int[]{ image_id });
		BannerManager.Instance.CreateBannerSprite(image_id, bonusImageParent, Vector3.zero, Vector3.zero);

		// Init is sent before SetNumber, and both arrive through SendMessage, so the number object
		// needs methods with those names.
		peopleNumber.SendMessage("Init");
		peopleNumber.SendMessage("SetNumber", people_num);

		if (is_ninme_ikou)
		{
			spr_ninme_ikou.spriteName = "text_intitation_num_ninmeiko";
			spr_ninme_ikou.MakePixelPerfect();
			spr_ninme_ikou.pivot = UIWidget.Pivot.Left;
			
			Vector3 num_pos = peopleNumber.transform.localPosition;
			Vector3 sprite_pos = spr_ninme_ikou.transform.localPosition;
			num_pos.x = sprite_pos.x + 5f;
			
			peopleNumber.transform.localPosition = num_pos;
			spr_ninme_ikou.pivot = UIWidget.Pivot.Right;
		}
		
		{
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(peopleNumParent.transform);
			// maxWidth is the group's x offset minus 5 for the frame line. Example: content 80
			// wide with maxWidth 100 moves the group left by 10. Content 125 wide is scaled on x
			// to 0.8.
			var maxWidth = peopleNumParent.transform.localPosition.x - 5;	// 枠線.
			
			if (bounds.size.x <= maxWidth)
			{
				Vector3 localPos = peopleNumParent.transform.localPosition;
				localPos.x = localPos.x - (maxWidth - bounds.size.x) * 0.5f;
				peopleNumParent.transform.localPosition = localPos;
			}
			else
			{
				peopleNumParent.transform.localScale = new Vector3(maxWidth / bounds.size.x, 1.0f, 1.0f);
			}
		}
		
		mask.SetActive(is_mask);
	}
}
