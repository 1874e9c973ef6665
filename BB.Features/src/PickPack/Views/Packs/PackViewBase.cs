/*
 * Holds the parts of a pack tile that its subclasses share: the purchase-type state, the price
 * text, the progress bar with its two labels, and a slot for a benefit badge view. The constructor
 * resolves every node by id with FindByIdAndVerify, and subclasses reach the progress nodes
 * through protected fields. SetPrice and ResetPromos are virtual, so a subclass can add its own
 * price text and promo resets and then call the base.
 */
using BB.Assets;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;

namespace BB.Features.PickPack.Views.Packs
{
    internal abstract class PackViewBase : UiControl, IPackViewBase
    {
        private readonly AbstractTextRendererNode _priceText;
        private readonly IControlComponentHolder _purchaseTypeStates;
        private readonly ContainerNode _benefitBadgeContainer;
        private IBenefitBadgeView _benefitBadgeView;
        
        protected readonly AbstractTextRendererNode ProgressBarCurrentValueText;
        protected readonly AbstractTextRendererNode ProgressBarMaxValueText;
        protected readonly ProgressBarNode ProgressBar;
        /// <summary>
        /// Maps each purchase type to its state name. A type missing from this map makes
        /// SetPurchaseType throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<PackPurchaseType, string> _purchaseTypeMap = new Dictionary<PackPurchaseType, string>
        {
            [PackPurchaseType.Points] = "value",
            [PackPurchaseType.Duplicates] = "progress"
        };

        protected PackViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _purchaseTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("purchase_states");
            _priceText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("price_tf");
            _benefitBadgeContainer = _rootNode.FindByIdAndVerify<ContainerNode>("benefit_badge_ph");
            
            ProgressBarCurrentValueText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_current_tf");
            ProgressBarMaxValueText     = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_max_tf");
            ProgressBar            = rootNode.FindByIdAndVerify<ProgressBarNode>("items_progress");
            RarityConversionNode        = _rootNode.FindByIdAndVerify<ContainerNode>("heart_fly_finish");
        }

        public ContainerNode RarityConversionNode { get; }

        public virtual void SetPurchaseType(PackPurchaseType type)
        {
            _purchaseTypeStates.ToState(_purchaseTypeMap[type]);
        }

        public virtual void SetPrice(int price)
        {
            _priceText.SetText(price.ToCommaSeparatedString());
        }

        /// <summary>
        /// Sets both labels and the bar together, with the bar's minimum fixed at 0; for example,
        /// (3, 10) shows 3 and 10 and sets the bar range to 0 through 10 at value 3.
        /// </summary>
        public void SetProgress(int current, int max)
        {
            ProgressBarCurrentValueText.SetText(current.ToString());
            ProgressBar.Numeric.SetValues(0, current, max);
            ProgressBarMaxValueText.SetText(max.ToString());
        }

        /// <summary>
        /// Keeps a reference to the badge so ResetPromos removes the same view it added.
        /// </summary>
        public void SetBenefitBadge(IBenefitBadgeView badgeView)
        {
            _benefitBadgeView = badgeView;
            _benefitBadgeContainer.AddChild(badgeView);
        }

        public virtual void ResetPromos()
        {
            _benefitBadgeContainer.RemoveChild(_benefitBadgeView);
        }
    }
}
