/*
 * Drives the one reward top-panel widget from the one reward service. The view starts from the
 * service's current maintenance flag. OnStart then awaits a service update and, if the controller
 * is still alive, reapplies maintenance and subscribes to tier, maintenance and status point
 * events, which OnStop removes. A click opens the one reward widget, and added status points
 * trigger either a queued visit animation or the view's own animation.
 */
using BB.Assets;
using BB.Features.OneReward;
using BB.Features.TopPanel.Widgets.OneReward.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.TopPanel.Widgets.OneReward
{
    public class OneRewardWidgetController : global::BB.Features.TopPanel.Widgets.Common.WidgetController<IOneRewardWidgetView>
    {
        private readonly IOneRewardService _oneRewardService;
        private readonly IOpenOneRewardWidgetCommand _openOneRewardWidgetCommand;
        private readonly IVisitAnimator<IOneRewardWidgetView> _visitAnimator;
        
        public OneRewardWidgetController(
            IUiFactory uiFactory,
            IOneRewardService oneRewardService,
            IOpenOneRewardWidgetCommand openOneRewardWidgetCommand,
            IOneRewardWidgetViewPathResolver pathResolver,
            IVisitAnimator<IOneRewardWidgetView> visitAnimator)
            : base(uiFactory, pathResolver)
        {
            _oneRewardService = oneRewardService;
            _openOneRewardWidgetCommand = openOneRewardWidgetCommand;
            _visitAnimator = visitAnimator;
        }

        protected override void InitializeView(IOneRewardWidgetView view)
        {
            OnMaintenanceChanged(_oneRewardService.Maintenance);
        }

        protected override async void OnStart()
        {
            base.OnStart();
            
            await _oneRewardService.UpdateAsync(StopToken);
            // The update may finish after the controller has stopped; returning here keeps
            // handlers from being added after OnStop has already removed them.
            if (!IsControllerAlive)
            {
                return;
            }
            
            OnMaintenanceChanged(_oneRewardService.Maintenance);
            _oneRewardService.TierChanged += OnTierChanged;
            _oneRewardService.MaintenanceChanged += OnMaintenanceChanged;
            _oneRewardService.StatusPointsAdded += OnStatusPointsAdjusted;
        }

        protected override void OnStop()
        {
            _oneRewardService.TierChanged -= OnTierChanged;
            _oneRewardService.MaintenanceChanged -= OnMaintenanceChanged;
            _oneRewardService.StatusPointsAdded -= OnStatusPointsAdjusted;
            
            base.OnStop();
        }

        protected override async void OnClicked()
        {
            await _openOneRewardWidgetCommand.OpenWidgetAsync(ViewContext, StopToken);
        }

        private void OnTierChanged(OneRewardTier current)
        {
            // Tier changes during maintenance are ignored; leaving maintenance applies the
            // service's current tier instead.
            if (!_oneRewardService.Maintenance)
            {
                View.SetTier(current);
            }
        }
        private void OnMaintenanceChanged(bool maintenance)
        {
            if (maintenance)
            {
                View.Maintenance = true;
                return;
            }
            
            View.Maintenance = false;
            View.SetTier(_oneRewardService.Tier);
        }

        private async void OnStatusPointsAdjusted()
        {
            // A pending visit animation takes priority and is cancelled after it plays on the
            // view; only when there is none does the view run its default animation.
            if (_visitAnimator.HasAnimation)
            {
                await _visitAnimator.PlayAsync(View);
                _visitAnimator.Cancel();
            }
            else
            {
                View.Animate();
            }
        }
    }
}
