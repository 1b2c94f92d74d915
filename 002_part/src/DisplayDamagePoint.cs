/// <summary>
/// Resets and shows a damage number, and measures the rendered width of the widgets under this
/// transform.
/// </summary>
public class DisplayDamagePoint : DisplayNumber
{
    public void SetDamagePoint(int num)
    {
        Init ();

        SetNumber (num);
    }

    public float TotalWidth
    {
        get
        {
            return NGUIMath.CalculateRelativeWidgetBounds (this.transform).size.x;
        }
    }
}
