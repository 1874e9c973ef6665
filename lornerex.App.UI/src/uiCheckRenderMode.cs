/*
 * Lists the two check render modes: square and circle.
 */
namespace lornerex.App.UI;


public enum uiCheckRenderMode
{
    Square,
    Circle,
}
