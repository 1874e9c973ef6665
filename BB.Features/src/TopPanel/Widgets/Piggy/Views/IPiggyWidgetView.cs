/*
 * Piggy widget: exposes its button and tooltip container, can be set hidden, and can mute its
 * hover sound.
 */
using BB.Features.Piggy.Common.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.TopPanel.Widgets.Piggy.Views
{
    public interface IPiggyWidgetView : IWidgetView, IPiggyDataContentView
    {
        AbstractButtonNode Button { get; }
        ContainerNode TooltipContainer { get; }

        void SetHidden();
        void MuteHoverSound();
    }
}
