/*
 * Contract for one hammer ladder level. It exposes placeholder nodes for dust, an appearing box, a
 * small reward and the progress position. It holds an external rewards container that
 * SetExternalReward replaces. It sets reward text and returns actions that pop and hide dust.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public interface IHammerLadderLevelComponent
    {
        AbstractNode DustAppearPlaceholder { get; }

        ContainerNode BoxAppearPlaceholder { get; }

        AbstractNode LittleRewardPlaceholder { get; }

        AbstractNode ProgressLevelPositionPlaceholder { get; }

        IHammerExternalRewardsContainerView ExternalRewardsContainer { get; }

        void SetRewardText(string text);

        void SetExternalReward(IHammerExternalRewardsContainerView view);

        AbstractAction GetPopDustAction();

        void Hide();

        AbstractAction GetHideDustAction();
    }
}
