/*
 * Boosts widget: a decorated, clickable, collectible top panel widget that can be set active and
 * animated.
 */
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;

namespace BB.Features.TopPanel.Widgets.Boosts.Views
{
    public interface IBoostsWidgetView : IWidgetDecorationComponentHolder, IWidgetView, ICollectibleView
    {
        void SetActive(bool active);

        void Animate();
    }
}
