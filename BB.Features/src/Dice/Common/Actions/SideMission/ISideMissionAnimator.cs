/*
 * Declares internal side mission animations. GetUpdateProgressAction returns an action spanning a
 * previous and a new int value for the caller to run, and a flag says whether to show the update
 * animation. AnimateCompleteAsync awaits completion with a fly reward view for a given reward
 * type.
 */
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Models.Rewards;
using Monosyne.Actions;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    internal interface ISideMissionAnimator
    {
        AbstractAction GetUpdateProgressAction(
            IMinigameView minigameView,
            ISideMissionComponent sideMissionView,
            int previousValue,
            int newValue,
            bool shouldShowUpdateAnimation);

        Task AnimateCompleteAsync(
            IMinigameView minigameView,
            ISideMissionComponent sideMissionView,
            ISideMissionFlyRewardView rewardFlyView,
            RewardType rewardType,
            CancellationToken token);
    }
}
