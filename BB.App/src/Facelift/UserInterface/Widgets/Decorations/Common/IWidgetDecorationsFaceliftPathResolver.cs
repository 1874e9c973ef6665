/*
 * Declares one method that maps a path string to a badge path string.
 */
namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Common
{
    public interface IWidgetDecorationsFaceliftPathResolver
    {
        string GetBadgePath(string path);
    }
}
