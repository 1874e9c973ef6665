namespace lornerex.App.UI;


/// <summary>
/// How many table rows can be selected at once.
/// </summary>
public enum uiTableSelectionMode
{
    Single,
    Multi,
    None,

    // Names used by the application parts, same values.
    Row = Single,
    Multiple = Multi,
}
