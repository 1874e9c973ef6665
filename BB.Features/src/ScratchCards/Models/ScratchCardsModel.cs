/*
 * Holds the top-level scratch-cards state for one challenge: game data, the card list, an optional
 * timer, features, rotation rewards and the save-up game status, each stored as passed in.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsModel
    {
        public readonly int ChallengeId;
        public readonly ScratchCardsDataModel GameData;
        public readonly IReadOnlyList<ScratchCardsCardModel> Cards;
        public readonly ScratchCardsTimerModel Timer;
        public readonly IReadOnlyCollection<FeatureModel> Features;
        public readonly IReadOnlyList<RewardModel> RotationRewards;
        public readonly SaveUpGameStatus Status;

        public ScratchCardsModel(int challengeId, ScratchCardsDataModel gameData, IReadOnlyList<ScratchCardsCardModel> cards, ScratchCardsTimerModel timer, IReadOnlyCollection<FeatureModel> features, IReadOnlyList<RewardModel> rotationRewards, SaveUpGameStatus status)
        {
            ChallengeId = challengeId;
            GameData = gameData;
            Cards = cards;
            Timer = timer;
            Features = features;
            RotationRewards = rotationRewards;
            Status = status;
        }

        /// <summary>
        /// Expiration depends only on whether a timer model is present. A null Timer makes this
        /// false.
        /// </summary>
        public bool HasExpiration => Timer != null;
    }
}
