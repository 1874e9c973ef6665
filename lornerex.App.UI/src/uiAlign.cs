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

    // Names used by the application parts, same values.
    Begin = Start,
    Near = Start,
    Left = Start,
    Top = Start,
    MiddleLeft = Start,
    Far = End,
    CenterHori = Center,
    CenterVert = Center,
    MinSize = Start,
}
