/*
 * Declares an internal presenter that exposes a save-up HUD component. It is initialized
 * asynchronously with an elite widget flag and a data expiration time, and later deinitialized. It
 * enables or disables the UI and refreshes the event and board reward views with a last round
 * flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.SaveUpGame.Common.Hud
{
    internal interface ISaveUpHudPresenter
    {
        ISaveUpHudComponent HudComponent { get; }

        Task InitializeAsync(bool withEliteWidget, DateTime dataExpirationTime, CancellationToken token);
        void Deinitialize();

        void EnableUi();
        void DisableUi();
        Task UpdateRewardViewsAsync(bool isLastRound, RewardModel[] eventRewards, RewardModel[] boardRewards, CancellationToken token);
    }
}
