/*
 * Shows the general garden rules popup for the current session without the common bottom panel. It
 * sends no impression. When the player confirms, it reports an analytics event.
 */
using System.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Garden.Rules.Common;
using BB.UI.ShowingBehavior;

namespace BB.Features.Chef.Popup.Garden.Rules {
	internal class ShowChefGardenRulesPopupCommand : ShowChefGardenRulesPopupCommandBase, IShowChefGardenRulesPopupCommand {
		private readonly ChefSession _chefSession;
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IChefResourcesPathResolver _resourcesPathResolver;

		public ShowChefGardenRulesPopupCommand(
			ChefSession chefSession,
			IChefAnalytics chefAnalytics,
			IChefResourcesPathResolver resourcesPathResolver,
			IShowPopupCommand showPopupCommand)
			: base(showPopupCommand) {
			_chefSession = chefSession;
			_chefAnalytics = chefAnalytics;
			_resourcesPathResolver = resourcesPathResolver;
		}

		protected override string GetRulesPopupPath() {
			return _resourcesPathResolver.GetGardenRulesPopupPath(_chefSession.Id);
		}

		/// <summary>
		/// The base sets ShowOptions to ShowCommonBottomPanel | ChangeStandaloneBackground |
		/// HideWindowShowItems and HideOptions to HideCommonBottomPanel. The XORs leave
		/// ChangeStandaloneBackground | HideWindowShowItems and no hide options. They clear these
		/// flags only because the base set them first; without the base call they would switch the
		/// flags on instead.
		/// </summary>
		protected override void SetupShowingBehavior(ChefGenericShowingBehavior showingBehavior) {
			base.SetupShowingBehavior(showingBehavior);
			showingBehavior.ShowOptions ^= ShowingBehaviorOptions.ShowCommonBottomPanel; // popup is displayed without common bot panel
			showingBehavior.HideOptions ^= ShowingBehaviorOptions.HideCommonBottomPanel;
		}

		protected override void OnPopupShown(ChefGardenRulesPopupCloseResult result, IViewContext viewContext, CancellationToken token) {
			base.OnPopupShown(result, viewContext, token);
			// Cancel and back-button closes send no analytics.
			if (result == ChefGardenRulesPopupCloseResult.ConfirmButtonClicked) {
				_chefAnalytics.SendGardenInfoLetsGrowClicked(_chefSession.Id);
			}
		}
	}
}
