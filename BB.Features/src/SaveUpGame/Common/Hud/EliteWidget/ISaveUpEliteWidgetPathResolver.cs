
/*
 * Supplies the path of a widget as a string, with no inputs.
 */
namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget;

public interface ISaveUpEliteWidgetPathResolver
{
    string GetWidgetPath();
}
