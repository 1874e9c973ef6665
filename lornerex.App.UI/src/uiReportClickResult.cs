/*
 * Lists the six report click results, each a distinct value.
 */
namespace lornerex.App.UI;


public enum uiReportClickResult
{
    None,
    Repaint,
    Rebuild,
    Deferred,
    Refresh,
    Close,
}
