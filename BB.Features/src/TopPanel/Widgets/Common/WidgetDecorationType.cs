/*
 * Decoration states of a widget: none, freebie, sale, or both.
 */
namespace BB.Features.TopPanel.Widgets.Common
{
    public enum WidgetDecorationType
    {
        NoDecorations,
        Freebie,
        Sale,
        SaleAndFreebie,
    }
}
