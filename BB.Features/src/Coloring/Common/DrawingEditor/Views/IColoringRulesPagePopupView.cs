using BB.Assets;
using Monosyne;

namespace BB.Features.Coloring.Common.DrawingEditor.Views
{
    /// <summary>
    /// Rules page of the coloring studio; closed by its close or play button.
    /// </summary>
    internal interface IColoringRulesPagePopupView : IContentViewWithResult<Unit>
    {
    }
}
