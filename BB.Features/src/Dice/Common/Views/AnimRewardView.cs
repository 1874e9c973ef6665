/*
 * Reward animation view that looks up its icon placeholder (icon_ph) and text node (value_txt)
 * once at construction and fills them later.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal class AnimRewardView: DiceAnimView, IAnimRewardView
    {
        private readonly AbstractTextRendererNode _descriptionNode;
        
        public ContainerNode RewardPlaceholder { get; }
            
        public AnimRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _descriptionNode = rootNode.FindById<AbstractTextRendererNode>("value_txt");
            RewardPlaceholder = rootNode.FindById<ContainerNode>("icon_ph");
        }

        /// <summary>
        /// Puts rewardView into the placeholder with scaling and writes description into the
        /// value_txt node; virtual so derived views can extend it.
        /// </summary>
        public virtual void SetRewardWithDescription(IContentView rewardView, string description)
        {
            RewardPlaceholder.AddWithScaling(rewardView);
            _descriptionNode.SetText(description);
        }
    }
}
