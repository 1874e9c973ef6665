/*
 * Converts a decorations transfer object into the widgets decorations model.
 */
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Converters
{
    internal interface IWidgetsDecorationsConverter
    {
        WidgetsDecorationsModel Convert(WidgetsDecorationsDto dto);
    }
}
