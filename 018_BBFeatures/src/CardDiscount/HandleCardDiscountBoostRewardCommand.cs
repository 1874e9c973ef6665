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
			// Only the first reward is read. First throws on an empty collection, and the command
			// does nothing when that reward has no boost or no link action.
			var cardDiscountBoostLinkAction = rewards.First().Options.CardDiscountBoost?.LinkAction;
			if (cardDiscountBoostLinkAction == null)
			{
				return Task.CompletedTask;
			}
			
			_linkActionProcessor.HandleAction(controller, cardDiscountBoostLinkAction, viewContext);

			return Task.CompletedTask;
		}
	}
}
