/*
 * Fly item view that is itself an IContentView. It has synchronous setters for state, icon and
 * size, plus show, hide and sparkle-hide actions.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems
{
    internal interface IFlyItemView : IContentView
    {
        AbstractAction GetHideWithSparklesAction();

        void SetShownState();

        AbstractAction GetShowAction();

        AbstractAction GetHideAction();

        void SetRewardIcon(IContentView rewardIcon);

        void SetSmallSize();
    }
}
