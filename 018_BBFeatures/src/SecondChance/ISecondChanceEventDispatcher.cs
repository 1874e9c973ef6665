using BB.Assets;
using BB.Controllers;
using BB.Features.Social;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Grids.Models;
using BB.Features.Grids.Views;
using BB.Features.Infrastructure.Compatibility;
using BB.Features.Internal;
using BB.Features.InventoryMilestoneRewards;
using BB.Features.Rewards.Communication.Responses;
using BB.Features.SharedModel;
using BB.Features.Views;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.General;

namespace BB.Features.SecondChance
{
    /// <summary>
    /// Records a second-chance card purchase.
    /// </summary>
    public interface ISecondChanceEventDispatcher
    {
        void Add(SecondChancePurchasedModel model);
    }
}
