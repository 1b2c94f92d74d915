/*
 * Empty GUI component deriving from Prime31's MonoBehaviourGUI, with no members.
 */
using UnityEngine;
using Prime31;


public class SharingGUIManager : MonoBehaviourGUI
{}
