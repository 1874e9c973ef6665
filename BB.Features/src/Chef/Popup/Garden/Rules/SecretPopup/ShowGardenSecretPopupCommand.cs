/*
 * Shows the garden secret popup for the current session. After an uncancelled close it sends the
 * secret-popup impression through the base class. When the player closed it with the confirm
 * button, it also reports an analytics event.
 */
using System.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Garden.Rules.Common;

namespace BB.Features.Chef.Popup.Garden.Rules.SecretPopup {
	internal class ShowGardenSecretPopupCommand : ShowChefGardenRulesPopupWithImpressionCommandBase, IShowGardenSecretPopupCommand {
		private readonly ChefSession _chefSession;
		/// <summary>
		/// Used only for the confirm-button event.
		/// </summary>
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IChefResourcesPathResolver _resourcesPathResolver;
		private readonly IChefImpressionFactory _chefImpressionFactory;

		public ShowGardenSecretPopupCommand(
			IShowPopupCommand showPopupCommand,
			ChefSession chefSession,
			IChefAnalytics chefAnalytics,
			IChefResourcesPathResolver resourcesPathResolver,
			IChefImpressionFactory chefImpressionFactory,
			IChefImpressionService chefImpressionService)
			: base(showPopupCommand, chefImpressionService) {
			_chefSession = chefSession;
			_chefAnalytics = chefAnalytics;
			_resourcesPathResolver = resourcesPathResolver;
			_chefImpressionFactory = chefImpressionFactory;
		}

		protected override string GetRulesPopupPath() {
			// The path comes from the current session's Id on each execution.
			return _resourcesPathResolver.GetGardenSecretPopupPath(_chefSession.Id);
		}

		protected override ChefImpressionDto CreateRulesShowedImpression() {
			return _chefImpressionFactory.CreateGardenSecretPopupShowedImpression();
		}

		/// <summary>
		/// base.OnPopupShown sends the impression for every outcome. The analytics event is added
		/// only for ConfirmButtonClicked; closing or going back sends nothing more.
		/// </summary>
		protected override void OnPopupShown(ChefGardenRulesPopupCloseResult result, IViewContext viewContext, CancellationToken token) {
			base.OnPopupShown(result, viewContext, token);
			if (result == ChefGardenRulesPopupCloseResult.ConfirmButtonClicked) {
				_chefAnalytics.SendGardenNewSpotPopupGoPlantClicked(_chefSession.Id);
			}
		}
	}
}
