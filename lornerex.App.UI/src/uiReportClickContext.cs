using lornerex.App.ReporterEngine;
using SkiaSharp;
namespace lornerex.App.UI;

/// <summary>
/// Context of an item click on the report. Mirrors uiTreeClickContext: the
/// item is the data item itself (<see cref="Item"/>), its clicked name and Tag
/// are forwarded from it, and the painted rect plus page stay on the side for
/// hit testing. The item's own rect is layout relative - the painted, world
/// space one lives in the page proxy.
/// </summary>
public class uiReportClickContext
{
    /// <summary>the report view the click happened in</summary>
    public uiReportView View { get; }

    /// <summary>the page the item was clicked on</summary>
    public uiReportPage Page { get; }

    /// <summary>the clicked data item</summary>
    public Item Item { get; }

    /// <summary>the clicked item's Name</summary>
    public string Name => Item.Name;

    /// <summary>the clicked item's Tag</summary>
    public object Tag => Item.Tag;

    /// <summary>
    /// The name and tag are not copied; they are read from the item each time they are accessed.
    /// </summary>
    internal uiReportClickContext(uiReportView view, uiReportPage page, Item item)
    {
        View = view;
        Page = page;
        Item = item;
    }
}
