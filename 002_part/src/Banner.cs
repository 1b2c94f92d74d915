/*
 * Base for banner items. A touch sends "TouchBanner" with bannerNumber to targetObject, which must
 * be set first. A bannerRealHeight of -1 means no measured height.
 */
using UnityEngine;

public abstract class Banner : MonoBehaviour
{
	public GameObject targetObject { get; protected set; }
	protected int bannerNumber;	
	
	protected abstract void Initialize(object information);
	
	protected void SetBannerNumber(int i)
	{
		bannerNumber = i;
	}

	protected virtual void TouchBanner()
	{
		targetObject.SendMessage("TouchBanner", bannerNumber);
	}

	protected void SetTargetObject(GameObject targetObject)
	{
		this.targetObject = targetObject;
	}

	public virtual bool IsResourcesLoaded()
	{
		return true;
	}

	protected float bannerRealHeight = -1f;
	public virtual float GetBannerRealHeight()
	{
		return bannerRealHeight;
	}
}
