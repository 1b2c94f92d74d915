using UnityEngine;

/// <summary>
/// Base for panel managers; holds the owning UI manager reference.
/// </summary>
public class PanelManagerBase : MonoBehaviour
{

    /// <summary>
    /// UIManager
    /// </summary>
    public UIManagerBase mUiManager;


	// Use this for initialization
	void Start(){

	}
	
	// Update is called once per frame
	void Update(){
	
	}
}
