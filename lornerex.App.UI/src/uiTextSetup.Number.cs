namespace lornerex.App.UI;

// Text given as a number.
public partial class uiTextSetup
{
    public uiTextSetup Text(int value) => Text(value.ToString(System.Globalization.CultureInfo.CurrentCulture));
}
