/*
 * Shared badge behaviour for both layouts. SetCollectionItem builds a shadow-card reward view
 * sized to the subclass's placeholder, shows the badge through the subclass's Show action, and
 * then adds the view. The text methods choose a localized string by count and pass it to the
 * subclass's SetText.
 */
using System;
using BB.Assets;
using BB.Features.Communication.StaticData;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View
{
    internal abstract class SecondChanceCommonBadgeView : UiControl, ISecondChanceBadgeView
    {
        #region Properties

        private readonly IRewardViewFactory _rewardViewFactory;
        
        protected abstract ContainerNode Placeholder { get; }
        protected abstract Action Show { get; }

        protected abstract void SetText(string text);

        #endregion

        protected SecondChanceCommonBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory)
            : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        public void SetCollectionItem(int itemId)
        {
            // The reward view is sized from the placeholder's bounding rectangle, so it matches
            // that slot.
            var view = _rewardViewFactory.Create(RewardType.ShadowCard,
                                                 new Options { Id = itemId, Size = Placeholder.BoundingRect.Size() });
            
            // The badge is switched on before the reward view is added to the placeholder.
            Show();
            Placeholder.AddChild(view);
        }

        public void SetCollectionCardsText(int count)
        {
            // Only a count of exactly 1 selects the first text; any other count, such as 0 or 3,
            // selects the second.
            var text = count == 1 ? LanguageManager.GetText(721) : LanguageManager.GetText(720);
            SetText(text);
        }

        public void SetCollectionPuzzleText(int count)
        {
            // The puzzle wording follows the same rule: one text for a count of exactly 1, another
            // for any other count.
            var text = count == 1 ? LanguageManager.GetText(1000001) : LanguageManager.GetText(1000000);
            SetText(text);
        }
    }
}
