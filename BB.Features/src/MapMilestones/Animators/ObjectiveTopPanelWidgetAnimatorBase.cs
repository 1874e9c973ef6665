/*
 * Shows a top-panel widget by moving it onto the animation canvas and then playing the shared show
 * animation. Hides it by playing the hide animation and then undoing the move. The handle returned
 * by the move is kept between show and hide, and Dispose releases it if no hide ran.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using BB.MonosyneExt;
using Core;

namespace BB.Features.MapMilestones.Animators {
    public abstract class ObjectiveTopPanelWidgetAnimatorBase<TView> : ObjectiveRewardWidgetAnimatorBase<TView> 
        where TView : ICollectibleView {
        /// <summary>
        /// Holds the canvas move made in ShowWidgetAsync; it is null before any show and after a
        /// completed hide.
        /// </summary>
        private IDisposable _disposable;
        protected readonly IWidgetViewsHolder WidgetViewsHolder;

        protected ObjectiveTopPanelWidgetAnimatorBase(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder) 
            : base(rewardFlightAnimator)
            => WidgetViewsHolder = widgetViewsHolder;

        public override void Dispose() 
            => _disposable.DisposeIfNotNull();

        protected override Task ShowWidgetAsync(TView widget, IAnimationContext context) {
            _disposable = widget.MoveToCanvas(context.Canvas);

            // The widget is already on the canvas before its show animation starts.
            return TopPanelWidgetAnimationsHelper.ShowWidgetAnimationAsync(widget, context.FramePulse, context.Token);
        }

        protected override async Task HideWidgetAsync(TView widget, IAnimationContext context) {
            await TopPanelWidgetAnimationsHelper.HideWidgetAnimationAsync(widget, context.FramePulse, context.Token);

            // The move is undone only after the hide animation completes. If that animation is
            // cancelled or throws, the handle stays set and Dispose releases it.
            _disposable.Dispose();
            _disposable = null;
        }
    }
}
