/*
 * Main game popup contract. The caller supplies a config, a wave view with its crab views and a
 * sounds view, and drives the start, reveal, jackpot and finish animations as tasks. It exposes
 * the progress, crab and new-game-button components, raises CrabClicked with an int and
 * CloseClicked, and carries a frame pulse and background music playback.
 */
using BB.Assets;
using BB.Features.Infra.Coordinators;
using BB.Features.PickCrab.Game.Resources.Components;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Controllers;
using ContentSystem.Scenes;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    internal interface IPickCrabGamePopupView
        : IContentViewWithResult<Unit>, IContentView, IDisposableOwner,
        ICancallable, IPopupViewBase
    {
        event Action<int> CrabClicked;
        event Action CloseClicked;

        IPickCrabGameProgressComponent ProgressComponent { get; }

        IReadOnlyList<IPickCrabItemComponent> CrabComponents { get; }

        IPickCrabNewGameButtonComponent NewGameButton { get; }

        IFramePulse FramePulse { get; }

        PickCrabGameConfig Config { get; }

        IMusicPlayback BackgroundMusicPlayback { get; }

        void SetupConfig(PickCrabGameConfig config);

        void SetupWave(IPickCrabGameWaveView waveView, IReadOnlyList<IPickCrabGameCrabView> crabViews);
   
        Task ShowStartGameAnimationAsync(bool showFullAnimation, CancellationToken token);

        Task ShowFinishGameAnimationAsync(CancellationToken token);

        /// <summary>
        /// isExtraPick defaults to false, so a call with no argument shows the ordinary pick
        /// pointer.
        /// </summary>
        void ShowPickPointer(bool isExtraPick = false);

        void HidePickPointer();

        void SetSoundsView(IPickCrabSoundsView soundsView);

        /// <summary>
        /// The predicate receives a crab item model and returns whether to open it, so the caller
        /// chooses which crabs reveal; for example, item =&gt; true opens all of them.
        /// </summary>
        Task RevealRewardsAsync(Func<Common.Models.Game.PickCrabItemModel, bool> openingCondition, CancellationToken token);

        Task RevealRewardAsync(IPickCrabItemComponent crabComponent, CancellationToken token);

        Task WaitWithRevealedRewardsAsync(CancellationToken token);

        Task ShowJackpotSlotAsync(int maxPrize, int factPrize, CancellationToken token);

        /// <summary>
        /// Adds a fly-out view over the popup at a world position.
        /// </summary>
        void AddContentChild(Vector2D position, ContainerNode child);
    }
}
