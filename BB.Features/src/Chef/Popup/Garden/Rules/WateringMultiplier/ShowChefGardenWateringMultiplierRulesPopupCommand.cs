/*
 * Shows the watering multiplier rules popup for the current chef session. The shared base classes
 * create, show and hide it. After an uncancelled close they send the watering-multiplier
 * impression built here.
 */
using BB.Commands;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Garden.Rules.Common;

namespace BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier {
	internal class ShowChefGardenWateringMultiplierRulesPopupCommand : ShowChefGardenRulesPopupWithImpressionCommandBase, IShowChefGardenWateringMultiplierRulesPopupCommand {
		/// <summary>
		/// Its Id is read on each execution to pick the popup asset.
		/// </summary>
		private readonly ChefSession _chefSession;
		private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
		private readonly IChefImpressionFactory _chefImpressionFactory;

		public ShowChefGardenWateringMultiplierRulesPopupCommand(IShowPopupCommand showPopupCommand,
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
			// Resolved anew each time the command runs.
			return _chefResourcesPathResolver.GetGardenWateringMultiplierRulesPopupPath(_chefSession.Id);
		}

		protected override ChefImpressionDto CreateRulesShowedImpression() {
			// Called by the base class once per uncancelled close, regardless of which button
			// closed the popup.
			return _chefImpressionFactory.CreateGardenWateringMultiplierRulesShowedImpression();
		}
	}
}
