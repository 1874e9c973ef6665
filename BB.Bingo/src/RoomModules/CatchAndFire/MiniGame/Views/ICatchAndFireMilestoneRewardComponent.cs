/*
 * Declares a component that exposes a placeholder node for a reward, along with a show action and
 * a show state.
 */
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMilestoneRewardComponent
    {
        ContainerNode RewardPlaceholder { get; }

        AbstractAction GetShowAction();
        void SetShowState();
    }
}
