/*
 * Badge view that is told its widget type and supplies an interval action that plays its
 * animation.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views
{
    public interface IBadgeView : IContentView
    {
        void SetWidgetType(WidgetsSupportingDecorations widgetType);
        AbstractIntervalAction GetPlayAnimationAction();
    }
}
