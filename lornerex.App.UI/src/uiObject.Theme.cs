namespace lornerex.App.UI;

// A theme set on one object.
public partial class uiObject
{
    /// <summary>
    /// Gives this object a style of its own with the theme; the per-control styles of the current
    /// style stay.
    /// </summary>
    public void Style_FromThemeProperties_Set(uiTheme theme)
    {
        var s = new uiStyle { Theme = theme };
        foreach (var a in Style.Actions) s.Actions[a.Key] = a.Value;
        style = s;
        Invalidate_Layout();
    }
}
