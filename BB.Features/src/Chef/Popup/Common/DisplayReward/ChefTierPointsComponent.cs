/*
 * Shows tier points in every "tf_tier_reward" text node and switches the optional "c_tier_reward"
 * holder between show and hide states. Subclasses change only the number formatting.
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefTierPointsComponent : IChefTierPointsComponent
    {
        private readonly List<AbstractTextRendererNode> _nodes;
        private readonly IControlComponentHolder _container;

        public ChefTierPointsComponent(ContainerNode rootNode)
        {
            // Every matching text node receives the same formatted text.
            _nodes = rootNode.FindAllById<AbstractTextRendererNode>("tf_tier_reward");
            // The holder may be missing, so state changes use null-conditional calls and are
            // skipped without it.
            _container = rootNode.FindById<IControlComponentHolder>("c_tier_reward");
        }

        public void ShowReward(long pointsAmount)
        {
            _container?.ToState("show_reward");

            var points = GetTierPointsToDisplay(pointsAmount);
            _nodes.ForEach(n => n.ChangeText(points));
        }

        public void HideReward()
        {
            _container?.ToState("hide_reward");
        }

        /// <summary>
        /// Subclasses override this to change the number format. The default uses comma separation.
        /// </summary>
        protected virtual string GetTierPointsToDisplay(long pointsAmount) =>
            pointsAmount.ToCommaSeparatedString();
    }
}
