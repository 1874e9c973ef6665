/*
 * Wraps a loaded holder scene and places an inner promo badge view under the node with id
 * "promo_object_ph". The timer text and expiry calls are passed on to that inner badge.
 * InitializeComponents must run before SetBadgeView. SetBadgeView must run before
 * SetPromoTimerText or PromoExpired, since both rely on the stored view, while PromoStarted does
 * nothing here.
 */
using BB.Assets;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    [UsedImplicitly]
    internal class PreRoundPromoTimerBadgeHolderView : UiControl, IBadgeHolderView
    {
        private const string BadgePlaceholderId = "promo_object_ph";

        public PreRoundPromoTimerBadgeHolderView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
        }

        private IContentPromoBadgeView _badgeView;

        private ContainerNode _badgePlaceholder;

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _badgePlaceholder = Content.FindById<ContainerNode>(BadgePlaceholderId);
        }

        public void SetBadgeView(IContentPromoBadgeView view)
        {
            _badgeView = view;
            _badgePlaceholder.AddChild(view);
        }

        public void SetPromoTimerText(string text)
        {
            _badgeView.SetPromoTimerText(text);
        }

        public void PromoStarted()
        {
        }

        public void PromoExpired()
        {
            _badgeView.PromoExpired();
        }
    }
}
