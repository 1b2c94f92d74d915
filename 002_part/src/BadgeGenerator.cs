/*
 * Base for components that hang a badge on their own GameObject. On Start it gets the count from
 * the subclass's GetNumber and destroys any existing badge. Only when the count is above zero does
 * it load the Badge prefab, parent it here at offset, and pass it the count and exclamation_mark.
 */
using UnityEngine;

public abstract class BadgeGenerator : MonoBehaviour
{
	private GameObject badge;
	public Vector3 offset = Vector3.zero;

	private int number;
	public bool exclamation_mark = false;

	protected virtual void Start()
	{
		SetInformation();
	}

	private void SetInformation()
	{
		number = GetNumber();

		if (badge != null)
		{
			Destroy(badge);
		}

		if (hasNewInformation())
		{
			GenerateBadge();
		}
	}

	private void GenerateBadge()
	{
        if (badge != null)
		{
			Destroy(badge);
		}

        // The loaded prefab is expected to carry a Badge component; without one the instance still
        // appears but gets no count.
        badge = (GameObject)Instantiate(Resources.Load("Prefabs/UI_Parts/Badge/Badge"), Vector3.zero, Quaternion.identity);
		badge.transform.parent = gameObject.transform;
		badge.transform.localScale = Vector3.one;
		badge.transform.localPosition = Vector3.zero;
		badge.transform.localPosition += offset;

		Badge badgeComponent = badge.GetComponent<Badge>();
		if (badgeComponent != null)
		{
			badgeComponent.SetNumber(number, exclamation_mark);
		}
    }

    protected void HideBadge()
    {
        if (badge != null)
        {
            Destroy(badge);
        }
    }

    protected abstract int GetNumber();

	/// <summary>
	/// A count of zero or below counts as nothing new, so no badge is created.
	/// </summary>
	protected bool hasNewInformation()
	{
		return number > 0;
	}
}
