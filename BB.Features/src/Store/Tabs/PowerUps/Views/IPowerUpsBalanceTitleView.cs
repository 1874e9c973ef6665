/*
 * Title view with a settable display group and one play-animation call.
 */
using BB.Assets;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal interface IPowerUpsBalanceTitleView : IContentView
    {
        string DisplayGroup { get; set; }
        void PlayAnimation();
    }
}
