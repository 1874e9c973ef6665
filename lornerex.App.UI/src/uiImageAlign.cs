/*
 * Lists the three image alignment positions: start, center and end.
 */
namespace lornerex.App.UI;


public enum uiImageAlign
{
    Start,
    Center,
    End
}
