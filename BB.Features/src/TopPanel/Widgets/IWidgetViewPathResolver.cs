/*
 * Resolves the asset path of a widget view.
 */
namespace BB.Features.TopPanel.Widgets
{
    public interface IWidgetViewPathResolver
    {
        string GetViewPath();
    }
}
