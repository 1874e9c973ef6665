/*
 * Switches every copy of a dish's credits reward display between its normal and promo form, and
 * writes the original amount into each promo text.
 */
using System.Collections.Generic;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Common.Presenters
{
    internal class ChefDishPromoCreditsComponent : IChefDishPromoCreditsComponent
    {
        private readonly List<AbstractNode> _rewardContainers;
        private readonly List<AbstractNode> _promoRewardContainers;
        private readonly List<AbstractTextRendererNode> _originalRewardTexts;

        public ChefDishPromoCreditsComponent(ContainerNode rootNode)
        {
            // All nodes with each id are collected once here, so every match is switched together;
            // if none match, the calls do nothing.
            _rewardContainers = rootNode.FindAllById<AbstractNode>("dish_reward_cont");
            _promoRewardContainers = rootNode.FindAllById<AbstractNode>("promo_reward_cont");
            _originalRewardTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_original_reward");
        }

        public void ShowPromo(long creditsAmount)
        {
            _rewardContainers.ForEach(c => c.Hidden = true);
            _promoRewardContainers.ForEach(c => c.Hidden = false);
            var rewardText = creditsAmount.ToCommaSeparatedString();
            _originalRewardTexts.ForEach(t => t.ChangeText(rewardText));
        }

        /// <summary>
        /// Hiding leaves the original-reward texts as they were; they are rewritten on the next
        /// ShowPromo.
        /// </summary>
        public void HidePromo()
        {
            _rewardContainers.ForEach(c => c.Hidden = false);
            _promoRewardContainers.ForEach(c => c.Hidden = true);
        }
    }
}
