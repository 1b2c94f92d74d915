/*
 * Each frame this moves the object to targetBanner's x and y and keeps its own z. Nothing moves
 * while targetBanner is null.
 */
using UnityEngine;

public class BannerIndicator : MonoBehaviour {

    public GameObject targetBanner;

	// Update is called once per frame
	void Update ()
    {
        if (targetBanner != null)
        {
            transform.position = new Vector3(targetBanner.transform.position.x, targetBanner.transform.position.y, transform.position.z);
        }
	}
}
