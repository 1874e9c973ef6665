/*
 * Shows the pre-round obstacle trail progress and lets the player open a larger view of it. On
 * start it asks the views factory for the minimized widget and adds it to Canvas. Only if that
 * worked does it ask for the maximized widget, and then it hooks the minimized widget's button so
 * that a click opens the maximized one as a popup. On stop it undoes both steps in reverse order.
 * The two nullable view fields are the only state, and IsProgressActive is derived from the
 * minimized one.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress
{
    internal class ObstacleTrailPreRoundProgressController : ControllerBase
    {
        [NotNull] private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
        [NotNull] private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Stays null until the minimized widget exists and the second factory request completes
        /// without cancellation; it is shown as a popup, never added to Canvas directly.
        /// </summary>
        [CanBeNull] private IObstacleTrailPreRoundMaximizedProgressWidgetView _maximizedProgressWidgetView;
        [CanBeNull] private IObstacleTrailPreRoundMinimizedProgressWidgetView _minimizedProgressWidgetView;

        public ObstacleTrailPreRoundProgressController(
            [NotNull] IObstacleTrailViewsFactory obstacleTrailViewsFactory,
            [NotNull] IShowPopupCommand showPopupCommand)
        {
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
            _showPopupCommand = showPopupCommand;
        }

        public override bool HasFastInitialization { get; } = true;

        /// <summary>
        /// True once the minimized widget has been created and attached; both the second creation
        /// step and OnStop key off it.
        /// </summary>
        private bool IsProgressActive => _minimizedProgressWidgetView != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// The steps run one after the other because the maximized widget's click hook is attached
        /// to the minimized widget, which must already exist.
        /// </summary>
        protected override async void OnStart()
        {
            await CreateProgressViewAsync();

            if (IsProgressActive)
            {
                await CreateMaximizedProgressWidgetViewAsync();
            }
        }

        protected override void OnStop()
        {
            if (IsProgressActive)
            {
                // The maximized widget is removed first because that step unsubscribes from the
                // minimized widget's button, and RemoveProgressView then disposes that widget.
                RemoveMaximizedProgressWidgetView();
                RemoveProgressView();
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task CreateProgressViewAsync()
        {
            var viewResult = await _obstacleTrailViewsFactory.CreatePreRoundProgressViewAsync(StopToken);

            // If StopToken cancelled the request or the controller died while awaiting, a view
            // that did finish is disposed instead of being kept. The field stays null, so
            // IsProgressActive remains false.
            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();

                return;
            }

            _minimizedProgressWidgetView = viewResult.Result;

            Canvas.AddChild(_minimizedProgressWidgetView);
        }

        private async Task CreateMaximizedProgressWidgetViewAsync()
        {
            var viewResult = await _obstacleTrailViewsFactory.CreatePreRoundMaximizedProgressWidgetViewAsync(StopToken);

            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();

                return;
            }

            _maximizedProgressWidgetView = viewResult.Result;
            // The click is hooked only after the maximized view is stored, so a click cannot reach
            // OnExpandButtonClicked before there is a view to show.
            _minimizedProgressWidgetView.ButtonClicked += OnExpandButtonClicked;
        }

        private void RemoveProgressView()
        {
            Canvas.RemoveChild(_minimizedProgressWidgetView);
            _minimizedProgressWidgetView.DisposeIfNotNull();
            _minimizedProgressWidgetView = null;
        }

        private void RemoveMaximizedProgressWidgetView()
        {
            _minimizedProgressWidgetView.ButtonClicked -= OnExpandButtonClicked;
            _maximizedProgressWidgetView.DisposeIfNotNull();
            _maximizedProgressWidgetView = null;
        }

        private async void OnExpandButtonClicked()
        {
            // The behavior passed here plays the widget's own unwrap and wrap states while the
            // popup is shown and hidden.
            await _showPopupCommand.ShowPopupAsync(this, _maximizedProgressWidgetView,
                new ObstacleTrailPreRoundMaximizedWidgetPopupBehavior(_maximizedProgressWidgetView));
        }
    }
}
