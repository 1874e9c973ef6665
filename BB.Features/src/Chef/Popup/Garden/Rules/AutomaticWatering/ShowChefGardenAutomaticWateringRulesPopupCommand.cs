/*
 * Shows the automatic watering rules popup for the current chef session. The shared base classes
 * create and display the popup from the path resolved here. Once it closes without cancellation,
 * they send the impression built here.
 */
using BB.Commands;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Garden.Rules.Common;

namespace BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering {
	internal class ShowChefGardenAutomaticWateringRulesPopupCommand : ShowChefGardenRulesPopupWithImpressionCommandBase, IShowChefGardenAutomaticWateringRulesPopupCommand {
		/// <summary>
		/// Only its Id is read, each time a path is resolved, so the current session picks the
		/// popup asset.
		/// </summary>
		private readonly ChefSession _chefSession;
		private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
		private readonly IChefImpressionFactory _chefImpressionFactory;

		public ShowChefGardenAutomaticWateringRulesPopupCommand(
			IShowPopupCommand showPopupCommand,
			ChefSession chefSession,
			IChefResourcesPathResolver chefResourcesPathResolver,
			IChefImpressionService chefImpressionService,
			IChefImpressionFactory chefImpressionFactory)
			: base(showPopupCommand, chefImpressionService) {
			_chefSession = chefSession;
			_chefResourcesPathResolver = chefResourcesPathResolver;
			_chefImpressionFactory = chefImpressionFactory;
		}

		protected override string GetRulesPopupPath() {
			// Resolved on every execution rather than once at construction.
			return _chefResourcesPathResolver.GetGardenAutomaticWateringRulesPopupPath(_chefSession.Id);
		}

		protected override ChefImpressionDto CreateRulesShowedImpression() {
			// Called by the base class after the popup closes, whatever button closed it.
			return _chefImpressionFactory.CreateGardenAutomaticWateringRulesShowedImpression();
		}
	}
}
