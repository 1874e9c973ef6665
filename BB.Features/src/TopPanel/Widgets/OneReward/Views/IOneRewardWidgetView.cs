/*
 * One-reward widget: set its tier and maintenance flag, and animate it.
 */
using BB.Features.OneReward;
using BB.Features.TopPanel.Widgets.Common.Views;

namespace BB.Features.TopPanel.Widgets.OneReward.Views
{
    public interface IOneRewardWidgetView : ICollectibleView, IWidgetView
    {
        void SetTier(OneRewardTier tier);

        bool Maintenance { set; }

        void Animate();
    }
}
