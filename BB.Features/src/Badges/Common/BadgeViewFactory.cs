/*
 * Builds badge views through the UI factory, choosing by badge or boost type from lookup tables
 * filled once in the constructor. A boost badge combines two products: a badge view from the UI
 * factory and an icon view from the boost icon factory, which is attached to the badge. Quest and
 * text badges get their data right after creation, while the room event, free round and closing
 * soon views come back with no data set.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Badges.Views;
using BB.Features.Boosts.Models;
using BB.Features.Quests.Models;
using Packages;

namespace BB.Features.Badges.Common
{

    internal class BadgeViewFactory : IBadgeViewFactory
    {

        private readonly IUiFactory _uiFactory;

        /// <summary>
        /// Each entry is bound to the boost icon factory instance passed to the constructor; a
        /// boost type with no entry makes CreateBoostBadge(BoostType) throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<BoostType, Func<IBoostIconView>> _boostIconsFactoryMap;

        /// <summary>
        /// Both entries return the view as IFreeRoundBadgeView, but the postcard variant is
        /// requested under its own interface, so the UI factory resolves a different view type for
        /// it.
        /// </summary>
        private readonly Dictionary<BadgeType, Func<IFreeRoundBadgeView>> _freeFoundBadgesCreatorMap;

        /// <summary>
        /// Sale is the only type mapped here, so CreateTextBadge with any other type throws
        /// KeyNotFoundException before a view is created.
        /// </summary>
        private readonly Dictionary<BadgeType, string> _textBadgesPathMap = new Dictionary<BadgeType, string> {
            [BadgeType.Sale] = PackageList.SaleBadgePath
        };

        public BadgeViewFactory(IUiFactory uiFactory, IBoostIconViewFactory boostIconViewFactory)
        {
            _uiFactory = uiFactory;

            _boostIconsFactoryMap = new Dictionary<BoostType, Func<IBoostIconView>>
            {
                [BoostType.DoubleXp] = boostIconViewFactory.CreateDoubleXp,
                [BoostType.DaubAlert] = boostIconViewFactory.CreateDaubAlert,
                [BoostType.EliteConsumable] = boostIconViewFactory.CreateElite,
                [BoostType.HammerMoreSuperSymbols] = boostIconViewFactory.CreateHammerMoreSuperSymbols,
                [BoostType.ThanksgivingProgress] = boostIconViewFactory.CreateThanksgivingBoost,
                [BoostType.WomenSoccer] = boostIconViewFactory.CreateWomenSoccerBoost,
                [BoostType.BeeFastMode] = boostIconViewFactory.CreateBeeBoost,
                [BoostType.DoubleDice] = boostIconViewFactory.CreateDoubleDiceBoost,
                [BoostType.CardDiscount] = boostIconViewFactory.CreateCardDiscountBoost,
                [BoostType.Balloons] = boostIconViewFactory.CreateBalloonsBoost
            };

            _freeFoundBadgesCreatorMap = new Dictionary<BadgeType, Func<IFreeRoundBadgeView>>
            {
                [BadgeType.FreeRound] = () => _uiFactory.Create<IFreeRoundBadgeView>(true),
                [BadgeType.PostcardFreeRound] = () => _uiFactory.Create<IPostcardFreeRoundBadgeView>(true),
            };
        }

        public ITextBadgeView CreateTextBadge(BadgeType badgeType, string text = "")
        {
            var packagePath = _textBadgesPathMap[badgeType];
            // Unlike the other badges, the text badge is created from an explicit package path
            // taken from the table above.
            var view = _uiFactory.Create<ITextBadgeView>(packagePath, true);
            
            view.SetText(text);
            
            return view;
        }

        public IRoomEventBadgeView CreateRoomEventBadge()
        {
            return _uiFactory.Create<IRoomEventBadgeView>(true);
        }

        public IFreeRoundBadgeView CreateFreeRoundBadge(BadgeType badgeType)
        {
            return _freeFoundBadgesCreatorMap[badgeType].Invoke();
        }

        public IBoostBadgeView CreateBoostBadge()
        {
            return _uiFactory.Create<IBoostBadgeView>(true);
        }

        /// <summary>
        /// Unlike the parameterless overload, this one fills the badge with the icon view for the
        /// given boost type.
        /// </summary>
        public IBoostBadgeView CreateBoostBadge(BoostType boostType)
        {
            var badgeView = _uiFactory.Create<IBoostBadgeView>(true);
            var iconView = _boostIconsFactoryMap[boostType].Invoke();
            badgeView.SetIconView(iconView);

            return badgeView;
        }

        public IQuestBadgeView CreateQuestBadge(QuestModel model)
        {
            var badgeView = _uiFactory.Create<IQuestBadgeView>(true);
            badgeView.SetData(model);

            return badgeView;
        }

        public IClosingSoonBadgeView CreateClosingSoonBadgeView()
        {
            return _uiFactory.Create<IClosingSoonBadgeView>(true);
        }
    }

}
