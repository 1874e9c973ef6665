/*
 * Lists the caption positions; Above is another name for Top.
 */
namespace lornerex.App.UI;


public enum uiControlCaptionPosition
{
    Top,
    Left,
    Above = Top,
    Right,
}
