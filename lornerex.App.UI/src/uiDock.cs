/*
 * Lists the four edges a control can dock to, plus Fill.
 */
namespace lornerex.App.UI;






public enum uiDock
{
    Left,
    Top,
    Right,
    Bottom,
    Fill,
}
