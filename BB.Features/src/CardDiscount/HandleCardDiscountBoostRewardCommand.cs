using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.Models.Rewards;


namespace BB.Features.CardDiscount
{
	/// <summary>
	/// Runs the link action attached to the card-discount boost option of a reward.
	/// </summary>
	public class HandleCardDiscountBoostRewardCommand : IHandleCardDiscountBoostRewardCommand
	{
		private readonly ILinkActionProcessor _linkActionProcessor;


		public HandleCardDiscountBoostRewardCommand(Func<ILinkActionProcessor> linkActionProcessorProvider)
		{
			// The provider is called once, in the constructor, and the processor it returns is
			// reused for every call.
			_linkActionProcessor = linkActionProcessorProvider();
		}


		public Task ExecuteAsync(ControllerBase controller,
		                         IViewContext? viewContext,
		                         IReadOnlyCollection<RewardModel> rewards)
		{
			// The first reward whose boost has a link action is used, and the command does nothing
			// when no reward has a boost with a link action.
			var cardDiscountBoostLinkAction = rewards.Select(r => r.Options.CardDiscountBoost?.LinkAction).FirstOrDefault(a => a != null);
			if (cardDiscountBoostLinkAction == null)
			{
				return Task.CompletedTask;
			}
			
			_linkActionProcessor.HandleAction(controller, cardDiscountBoostLinkAction, viewContext);

			return Task.CompletedTask;
		}
	}
}
