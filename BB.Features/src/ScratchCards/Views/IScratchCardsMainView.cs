/*
 * Main scratch-card popup with a Unit result. It raises events for being shown, fade clicks, the
 * info, loot-tables and map buttons, and mini-game selection, which carries the chosen index. It
 * exposes its containers, a frame pulse, the games count, and the progress map and dashboard
 * components. It takes model data, selection data and balance, and has synchronous and awaitable
 * animation calls for progress, map switching, dashboard data and progress map data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.ScratchCards.ProgressMap.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsMainView : IContentViewWithResult<Unit>
    {
        event Action Shown;
        event Action FadeClicked;
        event Action InfoButtonClicked;
        event Action LootTablesButtonClicked;
        event Action<int> MiniGameSelected;
        event Action MapButtonClicked;

        IFramePulse FramePulse { get; }
        int GamesCount { get; }

        ContainerNode MiniGameContainer { get; }
        IReadOnlyList<ContainerNode> LootTableContainers { get; }

        IProgressMapComponent ProgressMapComponent { get; }
        IScratchCardsDashboardComponent DashboardComponent { get; }

        /// <summary>
        /// Write-only, so callers cannot read back whether selection is enabled.
        /// </summary>
        bool SelectionEnabled { set; }

        /// <summary>
        /// Both timings are integers in milliseconds.
        /// </summary>
        void ConfigureView(int progressDurationMs, int milestoneStepDelayMs);
        void SetNotEnoughPointsToolTip(IScratchCardsNotEnoughPointsToolTip toolTip);
        void SetBalance(int balance);
        void SetData(ScratchCardsModel model);
        void SetSelectionData(ScratchCardsModel model);
        void AnimateMiniGameSelection();
        void ToggleFade(bool show);
        void Reset();
        void SnowNotEnoughPointsToolTip(int cardNumber, int amount);
        void BackgroundSoundPlay();
        void BackgroundSoundStop();
        /// <summary>
        /// Takes a game index together with the end values for round and level progress.
        /// </summary>
        Task PlayProgressAnimationAsync(int index, int endRoundProgressValue, int endLevelProgressValue);
        Task PlaySwitchMapAnimationAsync();
        Task AnimateSetDashboardDataAsync(ScratchCardsDataModel gameData, CancellationToken cancellationToken);
        Task AnimateSetProgressMapDataAsync(ScratchCardsModel data, CancellationToken cancellationToken);
    }
}
