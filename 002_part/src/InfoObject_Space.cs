using UnityEngine;

public class InfoObject_Space : InfoObject
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Makes a blank spacer exactly space units tall; the collider is shifted down by half, so it
	/// spans from 0 to -space, matching the top-anchored layout.
	/// </summary>
	public void CalculateBounds(float space)
	{
		// Base bounds are computed first, then the collider height is replaced with the requested
		// gap.
		CalculateBounds();

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		Vector3 center = boxCollider.center;
		Vector3 size = boxCollider.size;
		center.y = -space * 0.5f;
		size.y = space;
		boxCollider.center = center;
		boxCollider.size = size;
	} 
}
