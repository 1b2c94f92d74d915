/*
 * Empty marker component: PageControl.Init finds the existing page circles by it and destroys
 * them.
 */
using UnityEngine;

public class PageCircle : MonoBehaviour
{
}
