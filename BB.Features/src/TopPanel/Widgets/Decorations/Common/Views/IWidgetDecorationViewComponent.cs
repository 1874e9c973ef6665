/*
 * Decoration component: a timer view plus a placeholder for decorations, with a default background
 * or a background chosen by state name.
 */
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer;
using Monosyne.Scene.V3;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Views
{
    public interface IWidgetDecorationViewComponent : IDecorationTimerView
    {
        ContainerNode DecorationPlaceHolder { get; }

        void SetDefaultBackground();

        void SetBackground(string state);
    }
}
