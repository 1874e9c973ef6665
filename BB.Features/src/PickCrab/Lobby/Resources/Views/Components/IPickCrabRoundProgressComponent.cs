/*
 * Lobby round progress: Setup and SetNewRound both take a ProgressPass, and IncreaseProgress moves
 * to a value over a duration in milliseconds.
 */
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views.Components;

namespace BB.Features.PickCrab.Lobby.Resources.Views.Components
{
    internal interface IPickCrabRoundProgressComponent
    {
        IRewardsComponent RewardsComponent { get; }

        void Setup(ProgressPass progressPassModel);

        void SetNewRound(ProgressPass progressPassModel);

        void IncreaseProgress(int currentValue, int durationMs);
    }
}
