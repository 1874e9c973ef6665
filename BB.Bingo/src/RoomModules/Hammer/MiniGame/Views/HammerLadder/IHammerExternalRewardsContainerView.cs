/*
 * Contract for an extra-reward container in the hammer ladder: a placeholder node, a reward view
 * setter, and show, fly and hide actions for callers to run.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public interface IHammerExternalRewardsContainerView : IContentView
    {
        ContainerNode ChestBoxRewardPh { get; }

        AbstractAction Show();

        AbstractAction Fly();

        AbstractAction Hide();

        void SetRewardView(IContentView view);
    }
}
