namespace lornerex.App.UI;


/// <summary>
/// Placement of a child along one axis.
/// </summary>
public enum uiAlign
{
    Start,
    End,
    Center,
    Stretch,
    BaselineOrCenter,
}
