/// <summary>
/// Shows an item count, reinitialising first, and reports its widgets' total width.
/// </summary>
public class DisplayItemNumber : DisplayNumber {

	public void SetItemNumber( int itemNum ) {
		Init();
		SetNumber( itemNum );
	}

	public float TotalWidth { get { return NGUIMath.CalculateRelativeWidgetBounds( transform ).size.x; } }

}
