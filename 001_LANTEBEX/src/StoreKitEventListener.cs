/*
 * Empty component deriving from MonoBehaviour that declares no members or callbacks.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{}
