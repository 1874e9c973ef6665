/*
 * Game progress contract set up from a ProgressPass. It exposes a reward fly target and the round
 * rewards, and runs ShowProgressAsync as a task. Progress, jackpot-slot and hide animations come
 * back as actions for the caller to run.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal interface IPickCrabGameProgressComponent
    {
        IRewardsComponent RoundRewardsComponent { get; }

        Vector2D RewardFlyTarget { get; }

        Task ShowProgressAsync(CancellationToken token);

        AbstractAction GetShowJackpotSlotAction(int maxPrize, int factPrize);

        AbstractAction GetHideAction();

        void Setup(ProgressPass progressPass);

        AbstractAction GetIncreaseProgressAction(int currentValue);
    }
}
