/*
 * Shows, hides and places this object next to a world point, in its parent's space.
 */
using UnityEngine;

public class IKB_Fukidashi : MonoBehaviour {

    public float pos_y = 0;
    public float pos_z = -2.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()

    {
        this.gameObject.SetActive(false);
    }

    public void SetPosition(Vector3 _world_position)
    {
        
        // This needs a parent. A point that maps to local (3, 4, 9), with pos_y 0 and pos_z -2,
        // ends up at (3, 4, -2).
        Vector3 tmp = this.transform.parent.InverseTransformPoint(_world_position);
        tmp.y += this.pos_y;
        tmp.z = this.pos_z ;
        this.transform.localPosition = tmp;
    }
};
