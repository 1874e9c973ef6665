/*
 * Extends the rules popup command so every uncancelled close also reports an impression. The
 * subclass supplies the impression.
 */
using System.Threading;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Impression;

namespace BB.Features.Chef.Popup.Garden.Rules.Common {
	internal abstract class ShowChefGardenRulesPopupWithImpressionCommandBase : ShowChefGardenRulesPopupCommandBase {
		private readonly IChefImpressionService _chefImpressionService;

		protected abstract ChefImpressionDto CreateRulesShowedImpression();

		protected ShowChefGardenRulesPopupWithImpressionCommandBase(IShowPopupCommand showPopupCommand, IChefImpressionService chefImpressionService)
		: base(showPopupCommand) {
			_chefImpressionService = chefImpressionService;
		}

		/// <summary>
		/// The base hook runs first. The impression is then sent for any close result, and this
		/// method does not wait for the send to finish.
		/// </summary>
		protected override void OnPopupShown(ChefGardenRulesPopupCloseResult result, IViewContext viewContext, CancellationToken token) {
			base.OnPopupShown(result, viewContext, token);
			_chefImpressionService.SendImpressionAsync(CreateRulesShowedImpression(), token);
		}
	}
}
