/*
 * Main popup of a running level. It completes with Unit, can be cancelled, and exposes the slots,
 * timer and hints nodes the tutorial needs. It holds the current level view, the slot, timer and
 * hints components, a frame pulse and background music, and reports background clicks as a Point.
 * Penalty and instant-rewards views can be attached at positions.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Tutorial.Common;
using BB.Features.Infra.Coordinators;
using Monosyne;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal interface IHiddenObjectsLevelControlPopupView : IContentViewWithResult<Unit>, ICancallable, IHiddenObjectsTutorialLevelElementsHolder
    {
        event Action<Point> BackgroundClicked;

        IHiddenObjectsLevelView LevelView { get; }

        IReadOnlyList<IHiddenObjectsSlotComponent> SlotComponents { get; }

        IHiddenObjectsTimerComponent LoadingTimerComponent { get; }

        IHiddenObjectsRoundTimerComponent RoundTimerComponent { get; }

        IHiddenObjectsHintsComponent HintsComponent { get; }

        IFramePulse FramePulse { get; }

        IMusicPlayback BackgroundMusicPlayback { get; }

        void ShowRoundPreloader(bool fromFade);

        void ShowRound();

        System.Threading.Tasks.Task ShowFadeAsync();

        /// <summary>
        /// Sets the touch threshold, the touch and wheel zoom coefficients, the touch-move start
        /// time and threshold, and the maximum scale for input on the level.
        /// </summary>
        void ConfigureInteractions(
            int touchThreshold, 
            float touchZoomCoefficient, 
            float wheelZoomCoefficient,
            int touchMoveStartTime, 
            float touchMoveThreshold,
            float maxScale
        );

        void SetLevelView(IHiddenObjectsLevelView levelView);

        void SetProgress(int currentValue, int totalValue);

        /// <summary>
        /// Returns an IDisposable for the attached view, as AddInstantRewardsView does for its
        /// view.
        /// </summary>
        IDisposable AddPenaltyView(IHiddenObjectsPenaltyView penaltyView, Vector2D position);

        IDisposable AddInstantRewardsView(IHiddenObjectsInstantRewardsView instantRewardsView, Vector2D position);

        void ActivateControls();

        void DeactivateControls();
    }
}
