/*
 * Lists the scroll actions: step and page moves both ways, plus thumb dragging.
 */
namespace lornerex.App.UI;


public enum uiScrollAction
{
    StepUp,
    StepDown,
    PageUp,
    PageDown,
    ThumbDrag,
}
