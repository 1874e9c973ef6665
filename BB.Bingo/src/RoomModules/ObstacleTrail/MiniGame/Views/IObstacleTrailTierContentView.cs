/*
 * Content of one mini-game tier that ties its parts together: a current map page with an obstacle,
 * a next page, the progress bar, the inventory, level rewards, a scrollable background, a center
 * container and a frame pulse. Pages are replaced through the Set and Add methods, and the
 * inventory is added and removed. Zoom animations are awaitable and cancellable, while ZoomInState
 * and the slide animations are synchronous.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailTierContentView : IContentView, IDisposableOwner, IDisposable
    {
        /// <summary>
        /// Of the same IFramePulse type that the sound player and the tooltip flow take as a
        /// parameter.
        /// </summary>
        IFramePulse FramePulse { get; }
        IObstacleTrailMapPartWithObstacleView PageCurrentTierView { get; }
        IObstacleTrailMapPartView PageNextTierView { get; }
        IObstacleTrailProgressBarComponent ProgressBar { get; }
        IObstacleTrailInventoryView InventoryView { get; }
        IRewardsComponent LevelRewardsComponent { get; }
        ContainerNode CenterContainerNode { get; }
        IObstacleTrailScrollableBackgroundComponent ScrollableBackgroundComponent { get; }

        void SetCurrentPageView(IObstacleTrailMapPartWithObstacleView view);
        void SetNextPageView(IObstacleTrailMapPartView view);
        void AddNewPage(IObstacleTrailMapPartView view);
        Task ZoomInAnimationAsync(CancellationToken token);
        Task ZoomOutAnimationAsync(CancellationToken token);
        Task ZoomFinalAnimationAsync(CancellationToken token);
        void ZoomInState();
        void AddInventoryView(IObstacleTrailInventoryView contentView);
        void RemoveInventoryView();
        void StartTierSlideAnimation();
        void FinishTierSlideAnimation();
        void TransitionSlideAnimation();
    }
}
