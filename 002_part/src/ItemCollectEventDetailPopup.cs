/// <summary>
/// Adds nothing to OneButtonPopup; it only gives the popup its own component type.
/// </summary>
public class ItemCollectEventDetailPopup : OneButtonPopup {}
