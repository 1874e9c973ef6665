/*
 * Puts the compact pre-round trail widget on the canvas and, once that widget exists, builds a
 * maximized version that opens as a popup when the compact widget's button is clicked. OnStart
 * creates the compact view first and only then the maximized one, while OnStop unwires and
 * disposes both. While the popup is open, scroll events from the maximized view hide or show its
 * grand reward depending on whether the finish area is in view. The _rewardsAreShown flag keeps
 * repeated scrolls from re-sending a state already applied.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using Monosyne.Components;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget
{
    internal class PlainTrailPreRoundWidgetController : ControllerBase
    {
        private readonly IPlainTrailInfoProvider _infoProvider;
        private readonly IPlainTrailViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly PlainTrailPreRoundModel _preRoundModel;
        private IPlainTrailPreRoundWidgetView _preRoundWidget;
        private IPlainTrailPreRoundMaximizedWidgetView _maximizedPreRoundWidget;
        /// <summary>
        /// Set after the first popup opening, so the almost-completed check can hide rewards only
        /// on that first opening.
        /// </summary>
        private bool _popupActivated;

        /// <summary>
        /// Mirrors the last reward state sent to the maximized view, so ShowRewards and HideRewards
        /// switch states only when it changes.
        /// </summary>
        private bool _rewardsAreShown;

        public PlainTrailPreRoundWidgetController(IPlainTrailInfoProvider infoProvider,
            IPlainTrailViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _preRoundModel = infoProvider.PreRoundModel;
        }

        public override bool HasFastInitialization => true;

        private bool IsWidgetActive => _preRoundWidget != null;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            await TryShowWidgetAsync();
            // A cancelled creation leaves _preRoundWidget null, so the maximized view is built
            // only when the compact widget was actually added.
            if (IsWidgetActive)
            {
                await CreateMaximizedWidgetViewAsync();
            }
        }

        protected override void OnStop()
        {
            // If creation was cancelled before the compact widget existed, there is nothing to
            // tear down, and the unsubscription below would otherwise hit a null widget.
            if (IsWidgetActive)
            {
                RemoveMaximizedWidgetView();
                HideWidget();
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task TryShowWidgetAsync()
        {
            // StopToken cancels this when the controller stops, and the method then returns
            // without touching the canvas.
            var creationOperation = await _viewsFactory.CreatePreRoundWidgetViewAsync(_preRoundModel, StopToken);
            if (creationOperation.IsCancelled)
            {
                return;
            }

            _preRoundWidget = creationOperation.Result;
            Canvas.AddChild(_preRoundWidget);
        }

        private void HideWidget()
        {
            Canvas.RemoveChild(_preRoundWidget, ComponentRemoveMode.Dispose);
            _preRoundWidget = null;
        }

        private async Task CreateMaximizedWidgetViewAsync()
        {
            var creationOperation = await _viewsFactory.CreatePreRoundMaximizedWidgetViewAsync(_preRoundModel, StopToken);
            if (creationOperation.IsCancelled)
            {
                return;
            }

            _maximizedPreRoundWidget = creationOperation.Result;
            _maximizedPreRoundWidget.Scrolled += OnMaximizedWidgetProgressScrolled;
            // The click handler is attached only after the maximized view exists, because
            // OnWidgetClicked hands that view to the popup; a cancelled creation leaves the button
            // unwired.
            _preRoundWidget.ButtonClicked += OnWidgetClicked;
        }

        private void RemoveMaximizedWidgetView()
        {
            _preRoundWidget.ButtonClicked -= OnWidgetClicked;
            // The maximized view is null when its creation was cancelled even though the compact
            // widget exists.
            if (_maximizedPreRoundWidget != null)
            {
                _maximizedPreRoundWidget.Scrolled -= OnMaximizedWidgetProgressScrolled;
                _maximizedPreRoundWidget.Dispose();
            }

            _maximizedPreRoundWidget = null;
        }

        private async void OnWidgetClicked()
        {
            // The button stays disabled while the popup is open so it cannot be opened twice. It
            // is re-enabled only if the controller is still alive, since OnStop may have removed
            // and nulled the widget in the meantime.
            _preRoundWidget.SetMaximizeButtonEnabled(false);
            SetupRewardsComponentVisibility();
            await _showPopupCommand.ShowPopupAsync(this, _maximizedPreRoundWidget, new PlainTrailPreRoundMaximizedWidgetPopupBehavior(_maximizedPreRoundWidget));
            if (IsControllerAlive)
            {
                _preRoundWidget.SetMaximizeButtonEnabled(true);
            }
        }

        private void OnMaximizedWidgetProgressScrolled()
        {
            if (FinishVisible())
            {
                HideRewards();
            }
            else
            {
                ShowRewards();
            }
        }

        private void SetupRewardsComponentVisibility()
        {
            // Rewards start hidden if the finish area is already in view, or on the first opening
            // only when the round is almost completed; otherwise they start shown.
            if ((!_popupActivated && RoundAlmostCompleted()) || FinishVisible())
            {
                _rewardsAreShown = false;
                _maximizedPreRoundWidget.HideRewards();
            }
            else
            {
                _rewardsAreShown = true;
                _maximizedPreRoundWidget.ShowRewards();
            }

            _popupActivated = true;
        }

        private bool FinishVisible()
        {
            // Passes the X of the screen's right edge, the X of both finish points and the
            // configured percentage to PlainTrailUtils, which makes the decision.
            return PlainTrailUtils.IsFinishVisible(_maximizedPreRoundWidget.ScreenRightWorldPosition.X,
                _maximizedPreRoundWidget.LeftFinishWorldPosition.X, _maximizedPreRoundWidget.RightFinishWorldPosition.X,
                _infoProvider.Config.FinishVisibilityPercentage);
        }

        private bool RoundAlmostCompleted()
        {
            var maximizedFinishVisiblePosition = _infoProvider.Config.BcsMaximizedFinishVisiblePosition;
            // The threshold is a fraction of the tier size, for example 0.8 × 500 points = 400, so
            // 420 current points counts as almost completed.
            var maximizedFinishVisibilityPosition = maximizedFinishVisiblePosition * _preRoundModel.TierModel.SizePoints;
            return _preRoundModel.TierModel.CurrentPoints >= maximizedFinishVisibilityPosition;
        }

        private void ShowRewards()
        {
            if (!_rewardsAreShown)
            {
                _rewardsAreShown = true;
                _maximizedPreRoundWidget.ShowRewards();
            }
        }

        private void HideRewards()
        {
            if (_rewardsAreShown)
            {
                _rewardsAreShown = false;
                _maximizedPreRoundWidget.HideRewards();
            }
        }
    }
}
