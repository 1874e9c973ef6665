/*
 * Carries the data for one scratch card spend in read-only fields: card tiles, outcome, paytable,
 * progressive and widget rewards, granted rewards, features, feed post and status. The full
 * constructor stores its arguments and also builds OrdinalWinItems by filtering Outcome with each
 * item's IsOrdinalWin. A second constructor fills only Status and Features.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame;

namespace BB.Features.ScratchCards.Models
{
    internal class ScratchCardsSpendModel
    {
        public readonly SaveUpGameType Type;
        public readonly int ChallengeId;
        public readonly ScratchCardsDataModel GameData;

        public readonly IReadOnlyList<ScratchCardsCardEntityModel> CardTiles;
        public readonly IReadOnlyList<ScratchCardsSummaryItemModel> Outcome;
        public readonly IReadOnlyList<ScratchCardsLootTableItemModel> Paytable;
        public readonly IReadOnlyList<ScratchCardsSummaryItemModel> OrdinalWinItems;
        public readonly ScratchCardsProgressiveRewardsModel ProgressiveModel;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly IReadOnlyCollection<FeatureModel> Features;

        public readonly SaveUpGameStatus Status;
        public readonly FeedpostModel Feedpost;
        public readonly int CardIndex;
        public readonly ScratchCardsWidgetRewardsModel WidgetRewards;

        /// <summary>
        /// The rewards array and the other lists are stored as given, not copied.
        /// </summary>
        public ScratchCardsSpendModel(SaveUpGameType type,
            int challengeId,
            ScratchCardsDataModel gameData,
            IReadOnlyList<ScratchCardsCardEntityModel> cardTiles,
            IReadOnlyList<ScratchCardsSummaryItemModel> outcome,
            IReadOnlyList<ScratchCardsLootTableItemModel> paytable,
            ScratchCardsProgressiveRewardsModel progressiveModel,
            IReadOnlyCollection<FeatureModel> features,
            FeedpostModel feedpost,
            int cardIndex, SaveUpGameStatus status,
            RewardModel[] rewards,
            ScratchCardsWidgetRewardsModel widgetRewards)
        {
            Type = type;
            ChallengeId = challengeId;
            GameData = gameData;
            CardTiles = cardTiles;
            Outcome = outcome;
            Paytable = paytable;
            ProgressiveModel = progressiveModel;
            Features = features;
            Feedpost = feedpost;
            Status = status;
            CardIndex = cardIndex;
            // ToList takes a snapshot in Outcome's order, so later changes to the outcome list do
            // not reach OrdinalWinItems; a null outcome throws here. For example, an outcome
            // holding a RegularWin and a GemWin keeps only the RegularWin.
            OrdinalWinItems = Outcome.Where(i => i.IsOrdinalWin).ToList();
            Rewards = rewards;
            WidgetRewards = widgetRewards;
        }

        /// <summary>
        /// Every field other than Status and Features keeps its default: lists, GameData and
        /// Feedpost are null, ChallengeId and CardIndex are zero, and Type is the enum's zero
        /// value. Code reading this model has to check for those values.
        /// </summary>
        public ScratchCardsSpendModel(SaveUpGameStatus status, IReadOnlyCollection<FeatureModel> features)
        {
            Status = status;
            Features = features;
        }
    }
}
