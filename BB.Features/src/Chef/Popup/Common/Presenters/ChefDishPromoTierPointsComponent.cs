/*
 * Tier points counterpart of the credits component: it switches every copy of the dish's tier
 * reward display between its normal and promo form, and writes the original tier points, in
 * ChefNumberConverter's short form, into each promo text.
 */
using System.Collections.Generic;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Main.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Common.Presenters
{
    internal class ChefDishPromoTierPointsComponent : IChefDishPromoTierPointsComponent
    {
        private readonly List<AbstractNode> _rewardContainers;
        private readonly List<AbstractNode> _promoRewardContainers;
        private readonly List<AbstractTextRendererNode> _originalRewardTexts;

        public ChefDishPromoTierPointsComponent(ContainerNode rootNode)
        {
            // Each id may match several nodes; all of them are collected once and switched
            // together, and with no match the calls do nothing.
            _rewardContainers = rootNode.FindAllById<AbstractNode>("dish_tier_cont");
            _promoRewardContainers = rootNode.FindAllById<AbstractNode>("promo_tier_cont");
            _originalRewardTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_tier_original_reward");
        }

        public void ShowPromo(long tierPointsAmount)
        {
            _rewardContainers.ForEach(c => c.Hidden = true);
            _promoRewardContainers.ForEach(c => c.Hidden = false);
            var rewardText = ChefNumberConverter.ToShortTierPoints(tierPointsAmount);
            _originalRewardTexts.ForEach(t => t.ChangeText(rewardText));
        }

        /// <summary>
        /// The promo texts keep their last value while hidden.
        /// </summary>
        public void HidePromo()
        {
            _rewardContainers.ForEach(c => c.Hidden = false);
            _promoRewardContainers.ForEach(c => c.Hidden = true);
        }
    }
}
