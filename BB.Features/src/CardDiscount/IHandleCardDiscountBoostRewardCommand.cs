#nullable enable
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using Monosyne.Debug;

namespace BB.Features.CardDiscount
{
    /// <summary>
    /// Applies card discount boost rewards from the given reward collection.
    /// </summary>
    internal interface IHandleCardDiscountBoostRewardCommand
    {
        /// <summary>
        /// Receives every reward; the command handles the relevant ones and the rest need no
        /// handling.
        /// </summary>
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, IReadOnlyCollection<RewardModel> rewards);
    }
}
