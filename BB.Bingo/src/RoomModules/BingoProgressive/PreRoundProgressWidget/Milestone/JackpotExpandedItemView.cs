/*
 * Displays a jackpot milestone's expanded item. It places a reward view, scaled to fill its
 * placeholder, with an optional description, and a promo view that can be removed later. The promo
 * view is kept in a field so HidePromoReward can remove exactly the view that SetPromoReward
 * added.
 */
using BB.Assets;
using ContentSystem.Scenes;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class JackpotExpandedItemView : UiControl, IJackpotExpandedItemView
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly ContainerNode _promoPlaceholder;
        private readonly AbstractTextRendererNode _rewardText;
        
        private IContentView _promoView;

        public JackpotExpandedItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardPlaceholder = rootNode.FindById<ContainerNode>("reward_ph");
            _promoPlaceholder = rootNode.FindById<ContainerNode>("promo_ph");
            _rewardText = rootNode.FindById<AbstractTextRendererNode>("reward_txt");
        }
        
        public void SetReward(IContentView rewardView, string description)
        {
            _rewardPlaceholder.AddWithScaling(rewardView, StretchMode.FillRatio);
            // The reward text node may be absent from the layout, so setting the text is skipped
            // when the node is null.
            _rewardText?.SetText(description);
        }

        public void SetPromoReward(IContentView promoView)
        {
            _promoView = promoView;
            _promoPlaceholder.AddWithScaling(promoView, StretchMode.FillRatio);
        }

        public void HidePromoReward()
        {
            // When no promo view was ever set, hiding does nothing.
            if (_promoView != null)
            {
                _promoPlaceholder.RemoveChild(_promoView);
            }
        }
    }
}
