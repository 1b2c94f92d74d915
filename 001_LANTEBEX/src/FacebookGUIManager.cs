/*
 * GUI component deriving from Prime31's MonoBehaviourGUI that holds one cube object reference.
 */
using UnityEngine;
using Prime31;


public class FacebookGUIManager : MonoBehaviourGUI
{
	public GameObject cube;
}
