/*
 * Lobby screen contract. It offers close, rules and find-opponent events; progress, profile,
 * timer, balance and frame pulse components; arena setup, tooltips and unlocking addressed by
 * arena index; start and idle animations; and a tutorial tooltip.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpLobbyView : IContentView, IDisposableOwner
    {
        event Action CloseButtonClicked;
        event Action RulesButtonClicked;
        /// <summary>
        /// This event passes an int argument, unlike the other two events, which pass nothing.
        /// </summary>
        event Action<int> FindOpponentButtonClicked;

        IPvpLobbyPersonalProgressComponent ProgressComponent { get; }
        IPvpUserProfileComponent UserProfile { get; }
        ITimerCountdownComponent TimerComponent { get; }
        IPvpBalanceComponent BalanceComponent { get; }
        IFramePulse FramePulse { get; }

        void SetArenas(IReadOnlyList<PvpArenaModel> arenas);
        void ToggleArenaLockedTooltip(int arenaIndex, int progressLeftToUnlock);
        void ToggleNotEnoughPointsTooltip(int arenaIndex, int missingPoints);
        /// <summary>
        /// Uses the Try pattern: it returns whether a paytable component exists for the index, and
        /// callers should read the out value only when it returns true.
        /// </summary>
        bool TryGetArenaPaytableComponent(int arenaIndex, out IPvpArenaPaytableComponent paytableComponent);

        Task UnlockArenaAsync(int arenaIndex);
        /// <summary>
        /// Both animations take the index of the last unlocked arena. The start animation can be
        /// awaited, while the idle animation returns void.
        /// </summary>
        Task RunStartAnimationAsync(int lastUnlockedArenaIndex);
        void RunIdleAnimation(int lastUnlockedArenaIndex);

        /// <summary>
        /// Takes a fade value, a duration in milliseconds and a cancellation token.
        /// </summary>
        Task ShowTutorialTooltipAsync(float fade, int durationMs, CancellationToken token);
    }
}
