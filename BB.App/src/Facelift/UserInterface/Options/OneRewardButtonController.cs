/*
 * Drives the rewards button: it builds a tier icon view once at initialization, then keeps the
 * icon's tier and active state in step with the reward service. OnStart shows the icon and paints
 * the current state, awaits a service refresh bound to the stop token, repaints, and only then
 * subscribes to clicks and the service's tier and maintenance events. OnStop removes those
 * handlers and the icon from the component, while OnDispose disposes the icon view, so the same
 * view is reused across stop and start cycles.
 */
using System;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;
using BB.Features.OneReward;
using BB.Features.OneReward.Views;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class OneRewardButtonController : ControllerBase
	{
		private readonly IOneRewardButtonComponent _component;
		private readonly IOneRewardService _oneRewardService;
		private readonly IOpenOneRewardWidgetCommand _openOneRewardWidgetCommand;
		private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;

		/// <summary>
		/// Built in OnInitialize from the tier at that moment; later tier changes go through
		/// SetTier on this same view rather than creating a new one.
		/// </summary>
		private IOneRewardTierView _oneRewardIconView;

		public OneRewardButtonController(IOneRewardButtonComponent component, IOneRewardService oneRewardService, IOpenOneRewardWidgetCommand openOneRewardWidgetCommand, IOneRewardTierViewFactory oneRewardTierViewFactory)
		{
			_component = component;
			_oneRewardService = oneRewardService;
			_openOneRewardWidgetCommand = openOneRewardWidgetCommand;
			_oneRewardTierViewFactory = oneRewardTierViewFactory;
		}
				
		protected override void OnInitialize()
		{
			_oneRewardIconView = _oneRewardTierViewFactory.CreateIconViewByTier(_oneRewardService.Tier);
		}

		protected override async void OnStart()
		{
			_component.SetTierIcon(_oneRewardIconView);
			UpdateIconState(_oneRewardService.Tier, _oneRewardService.Maintenance);

			await _oneRewardService.UpdateAsync(StopToken);

			// Skips repainting and subscribing if the controller died while the refresh was
			// pending.
			if (IsControllerDead)
				return;

			UpdateIconState(_oneRewardService.Tier, _oneRewardService.Maintenance);

			_component.Clicked += OnClicked;
			_oneRewardService.TierChanged += OnTierChanged;
			_oneRewardService.MaintenanceChanged += OnMaintenanceChanged;
		}

		protected override void OnStop()
		{
			_component.Clicked -= OnClicked;
			_oneRewardService.TierChanged -= OnTierChanged;
			_oneRewardService.MaintenanceChanged -= OnMaintenanceChanged;
			_component.RemoveTierIcon(_oneRewardIconView);
		}

		protected override void OnDispose()
		{
			_oneRewardIconView.Dispose();
		}

		private async void OnClicked()
		{
			await ViewContext.ExecuteInChildAsync(childViewContext => _openOneRewardWidgetCommand.OpenWidgetAsync(childViewContext, StopToken, null));
		}
		
		private void OnTierChanged(OneRewardTier tier)
		{
			UpdateIconState(tier, _oneRewardService.Maintenance);
		}
		
		private void OnMaintenanceChanged(bool maintenance)
		{
			UpdateIconState(_oneRewardService.Tier, maintenance);
		}
		
		/// <summary>
		/// The second argument receives the service's Maintenance flag at every call site and is
		/// passed straight to the component as the icon state.
		/// </summary>
		private void UpdateIconState(OneRewardTier tier, bool active)
		{
			_component.SetIconState(active);
			_oneRewardIconView.SetTier(tier);
		}
	}
}
