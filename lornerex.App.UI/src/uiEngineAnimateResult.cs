/*
 * Ignored means no step ran; Repaint and Paintable share one value.
 */
namespace lornerex.App.UI;


public enum uiEngineAnimateResult
{
    Ignored,
    Repaint,
    Paintable = Repaint
}
