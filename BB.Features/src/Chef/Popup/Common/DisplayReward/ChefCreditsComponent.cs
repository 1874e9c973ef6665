/*
 * Writes a credits amount into the text nodes with id tf_credits_reward under a root, formatted
 * with comma separators. The nodes are collected once when the component is built, and each
 * SetReward call rewrites all of them.
 */
using System.Collections.Generic;
using BB.Utils;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefCreditsComponent : IChefCreditsComponent
    {
        private readonly List<AbstractTextRendererNode> _nodes;
        
        public ChefCreditsComponent(ContainerNode rootNode)
        {
            _nodes = rootNode.FindAllById<AbstractTextRendererNode>("tf_credits_reward");
        }
        
        public void SetReward(long creditsAmount)
        {
            var credits = creditsAmount.ToCommaSeparatedString();
        
            _nodes.ForEach(n =>
            {
                n.ChangeText(credits);
            });
        }
    }
}
