/*
 * One craft tier's view, set up from a CraftTierModel. It has a rewards component, reward fly
 * positions and a completion action.
 */
using BB.Assets;
using BB.Features.Craft.Common.Models;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.Craft.MiniGame.Views
{
    internal interface ICraftTierView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }

        Vector2D[] RewardFlyPositions { get; }

        void Setup(CraftTierModel model);

        /// <summary>
        /// isLast lets the completion action differ for the last tier.
        /// </summary>
        AbstractAction GetCompleteAction(bool isLast);
    }
}
