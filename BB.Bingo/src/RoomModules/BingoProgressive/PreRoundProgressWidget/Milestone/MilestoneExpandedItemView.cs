/*
 * Displays an expanded regular milestone item. It switches the item's visual state by milestone
 * type and opened flag, places a reward view with an optional description, and adds a promo view
 * that can be removed later. Unlike the jackpot variant, the promo view is added in a way that
 * expands its container horizontally to fit, rather than fill-ratio scaling.
 */
using BB.Assets;
using ContentSystem.Scenes;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class MilestoneExpandedItemView : UiControl, IMilestoneExpandedItemView
    {
        private readonly IControlComponentHolder _milestoneTypeStates;
        private readonly ContainerNode _rewardPlaceholder;
        private readonly ContainerNode _promoPlaceholder;
        private readonly AbstractTextRendererNode _rewardText;
        
        private IContentView _promoView;

        public MilestoneExpandedItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneTypeStates = rootNode.FindById<IControlComponentHolder>("milestone");
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
            _promoPlaceholder = rootNode.FindById<ContainerNode>("promo_ph");
            _rewardText = rootNode.FindById<AbstractTextRendererNode>("reward_txt");
        }

        public void SetReward(IContentView rewardView, string description)
        {
            _rewardPlaceholder.AddWithScaling(rewardView, StretchMode.FillRatio);
            _rewardText?.SetText(description);
        }

        public void SetType(int type, bool isOpened)
        {
            // Builds the state name from the type, so type 2 gives "type_2" and type 2 opened
            // gives "type_2_opened". ToStateSafe is used for the switch.
            var state = isOpened ? $"type_{type}_opened" : $"type_{type}";
            _milestoneTypeStates.ToStateSafe(state);
        }

        public void SetPromoReward(IContentView promoView)
        {
            _promoView = promoView;
            // Keeps the promo view's own width by expanding the container horizontally instead of
            // scaling the view to the placeholder.
            _promoPlaceholder.AddWithScalingAndExpandContainerHorizontally(promoView);
        }

        public void HidePromoReward()
        {
            // Removal happens only when a promo view has been set.
            if (_promoView != null)
            {
                _promoPlaceholder.RemoveChild(_promoView);
            }
        }
    }
}
