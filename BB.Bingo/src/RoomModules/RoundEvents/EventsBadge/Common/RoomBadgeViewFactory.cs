/*
 * Picks, on each call, between the base badge factory and the Bff-specific views by reading the
 * provider's IsActive flag. In Bff mode, quest badges are assembled here from the quest model:
 * either a styled remote banner, or one reward turned into an Options object whose per-type fields
 * feed both the description text creator and the reward view factory. The typed boost badge wraps
 * a base boost view inside a Bff container. Text and closing-soon badges go to the base factory in
 * both modes.
 */
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views;
using BB.Features.Badges;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Boosts.Models;
using BB.Features.Models.Rewards;
using BB.Features.Quests.Models;
using BB.Features.Rewards;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common
{
    /// <summary>
    /// Wraps the base badge factory. Each badge type that has a Bff variant gets it when the Bff
    /// module is active, and the other badges always come from the base factory.
    /// </summary>
    internal class RoomBadgeViewFactory : IRoomBadgeViewFactory, IBadgeViewFactory
    {
        /// <summary>
        /// Static, so all instances share one logger; it is used only when a quest's styled banner
        /// cannot be built.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("RoomBadgeViewFactory", LogCategory.Bingo, null);
        /// <summary>
        /// IsActive is read on every create call rather than cached, so a change in the flag
        /// affects the next badge created, while views already built keep their type.
        /// </summary>
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBadgeViewFactory _badgeViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IUiFactory _uiFactory;
        private readonly IStyleUiViewFactory _styleUiViewFactory;

        public RoomBadgeViewFactory(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBadgeViewFactory badgeViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IRewardViewFactory rewardViewFactory,
            IUiFactory uiFactory,
            IStyleUiViewFactory styleUiViewFactory)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _badgeViewFactory = badgeViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _rewardViewFactory = rewardViewFactory;
            _uiFactory = uiFactory;
            _styleUiViewFactory = styleUiViewFactory;
        }

        public ITextBadgeView CreateTextBadge(BadgeType badgeType, string text = "")
        {
            return _badgeViewFactory.CreateTextBadge(badgeType, text);
        }

        public IRoomEventBadgeView CreateRoomEventBadge()
        {
            if (!_bffModuleInfoProvider.IsActive)
                return _badgeViewFactory.CreateRoomEventBadge();

            return _uiFactory.Create<IBffRoomEventBadgeView>(true);
        }

        public IFreeRoundBadgeView CreateFreeRoundBadge(BadgeType badgeType)
        {
            if (!_bffModuleInfoProvider.IsActive)
                return _badgeViewFactory.CreateFreeRoundBadge(badgeType);

            // In Bff mode the badgeType argument is not used; the same Bff free-round view is
            // created for every badge type.
            return _uiFactory.Create<IBffFreeRoundBadgeView>(true);
        }

        public IBoostBadgeView CreateBoostBadge()
        {
            if (!_bffModuleInfoProvider.IsActive)
                return _badgeViewFactory.CreateBoostBadge();

            // Unlike the typed overload, this path never calls SetBoostView, so the Bff container
            // is returned without an embedded base boost view.
            return _uiFactory.Create<IBffBoostBadgeView>(true);
        }

        public IBoostBadgeView CreateBoostBadge(BoostType boostType)
        {
            if (!_bffModuleInfoProvider.IsActive)
                return _badgeViewFactory.CreateBoostBadge(boostType);

            return CreateBffBoostBadge(boostType);
        }

        public IQuestBadgeView CreateQuestBadge(QuestModel model)
        {
            if (!_bffModuleInfoProvider.IsActive)
                return _badgeViewFactory.CreateQuestBadge(model);

            return CreateBffQuestBadge(model);
        }

        public IClosingSoonBadgeView CreateClosingSoonBadgeView()
        {
            return _badgeViewFactory.CreateClosingSoonBadgeView();
        }

        private IQuestBadgeView CreateBffQuestBadge(QuestModel model)
        {
            // SetData runs before the banner or reward step, so the view holds the quest data even
            // when the banner fails or no reward is supported.
            var view = _uiFactory.Create<IBffQuestBadgeView>(true);
            view.SetData(model);

            // A styled reward banner takes precedence; when it is present, the reward list is
            // never consulted, even if the banner fails to build.
            if (model.RewardBanner != null)
            {
                var styleUi = model.RewardBanner.BffStyleUi;
                // The remote view is requested at the size the badge view reports for its banner
                // slot. On failure only an error is logged and the badge is returned without a
                // banner.
                if (_styleUiViewFactory.TryCreateRemoteView(styleUi, view.StyledRewardBannerSize, out var styleUiView,
                    false))
                    view.SetStyledRewardBanner(styleUiView);
                else
                    Log.Error($"Unable to create StyleUi {styleUi} for quest (id = {model.Id}) in bingo room");

                return view;
            }

            // Only the first reward the view factory supports is shown; if none is supported, the
            // badge has no reward view.
            var reward = model.Rewards.FirstOrDefault(r => _rewardViewFactory.IsSupported(r));
            if (reward != null)
                SetupBffQuestBadgeReward(view, reward);

            return view;
        }

        private void SetupBffQuestBadgeReward(IBffQuestBadgeView badgeView, RewardModel reward)
        {
            // Id and Amount are defaults that some reward types overwrite in the switch below.
            var rewardOptions = new Options
            {
                Id = reward.ItemId,
                ExpirationTime = reward.Amount,
                Amount = reward.Amount,
                Size = badgeView.RewardSize,
                Destination = RewardDestination.Room,
            };

            // Types without a case keep the default options built above.
            switch (reward.Type)
            {
                default:
                    break;
                case RewardType.RewardContainer:
                    // Each CreateFromReward call reads type-specific data from the reward and
                    // stores it in its own Options field. The other option fields stay unset, so
                    // the text creator and view factory see only the field that matches the reward
                    // type.
                    rewardOptions.RewardContainerOptions = RewardContainerOptions.CreateFromReward(reward);
                    break;
                case RewardType.ChefIngredient:
                    rewardOptions.ChefIngredientOptions = ChefIngredientOptions.CreateFromReward(reward);
                    break;
                case RewardType.AlbumSticker:
                    rewardOptions.AlbumStickerOptions = AlbumStickerOptions.CreateFromReward(reward);
                    break;
                case RewardType.MetaChallengePoints:
                case RewardType.MetaChallengeExtraPoint:
                    // Both meta challenge types replace the defaults with the challenge's id and
                    // points. A reward with Amount 1 and challenge Points 5 shows Amount 5, while
                    // ExpirationTime keeps reward.Amount, which is 1 here.
                    rewardOptions.Id = reward.Options.MetaChallenge.Id;
                    rewardOptions.Amount = reward.Options.MetaChallenge.Points;
                    break;
                case RewardType.PlayerTournamentPoints:
                    rewardOptions.PlayerTournamentOptions = PlayerTournamentOptions.CreateFromReward(reward);
                    // The tournament options are built first and Amount is then replaced by the
                    // tournament points, so the shown amount comes from the options block rather
                    // than reward.Amount.
                    rewardOptions.Amount = reward.Options.PlayerTournament.Points;
                    break;
                case RewardType.AlbumMoPoints:
                    // Only Id changes here: the album id replaces ItemId, and Amount stays at
                    // reward.Amount.
                    rewardOptions.Id = reward.Options.AlbumId;
                    break;
                case RewardType.ScratchCard:
                    // Scratch cards override Id and also attach their own options. Both come from
                    // the ScratchCards block of the reward options.
                    rewardOptions.Id = reward.Options.ScratchCards.Id;
                    rewardOptions.ScratchCardsOptions = ScratchCardsOptions.CreateFromReward(reward);
                    break;
                case RewardType.BlastItem:
                    rewardOptions.BlastOptions = BlastOptions.CreateFromReward(reward);
                    break;
                case RewardType.DiceItem:
                    rewardOptions.DiceOptions = DiceOptions.CreateFromReward(reward);
                    break;
                case RewardType.ColoringItem:
                    rewardOptions.ColoringOptions = ColoringOptions.CreateFromReward(reward);
                    break;
                case RewardType.PickPackItem:
                    rewardOptions.PickPackOptions = PickPackOptions.CreateFromReward(reward);
                    break;
                case RewardType.HiddenObjectsSmallGameItem:
                case RewardType.HiddenObjectsLevelItem:
                    rewardOptions.HiddenObjectsOptions = HiddenObjectsOptions.CreateFromReward(reward);
                    break;
                case RewardType.CraftCauldron:
                case RewardType.CraftItem:
                    rewardOptions.CraftOptions = CraftOptions.CreateFromReward(reward);
                    break;
                case RewardType.PvpItem:
                    rewardOptions.PvpOptions = PvpOptions.CreateFromReward(reward);
                    break;
                case RewardType.PickCrabItem:
                    rewardOptions.PickCrabOptions = PickCrabOptions.CreateFromReward(reward);
                    break;
            }

            // The text and the view are both built after the switch from the same options object,
            // so every per-type override reaches both of them.
            var rewardText = _rewardDescriptionTextCreator.Create(reward.Type, rewardOptions);
            var rewardView = _rewardViewFactory.Create(reward.Type, rewardOptions);
            badgeView.SetRewardView(rewardView, rewardText);
        }

        private IBoostBadgeView CreateBffBoostBadge(BoostType boostType)
        {
            // The Bff container is created before the inner view. Each call asks the base factory
            // for a fresh boost view, which then belongs to this container.
            var badgeView = _uiFactory.Create<IBffBoostBadgeView>(true);
            // The base boost view is embedded inside the Bff container and forced to the rectangle
            // background.
            var boostView = _badgeViewFactory.CreateBoostBadge(boostType);
            // BackStyle is set before the inner view is handed to the container, so it is already
            // in rectangle style when SetBoostView receives it.
            boostView.BackStyle = BoostBackgroundStyleType.Rectangle;

            badgeView.SetBoostView(boostView);

            return badgeView;
        }
    }
}
