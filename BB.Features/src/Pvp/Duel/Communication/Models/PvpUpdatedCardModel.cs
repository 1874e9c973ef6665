/*
 * Immutable record of one card update: whose card, whether it is the user's, the grouped squares
 * and the update time. Its collections are the type that PvpCardModel.UpdateSquares takes, and the
 * duel aggregator publishes it through separate user and opponent sources.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Pvp.Duel.Communication.Models
{
    internal class PvpUpdatedCardModel
    {
        public readonly string UserId;
        public readonly bool IsUserCard;
        public readonly IReadOnlyList<PvpUpdatedSquaresCollectionModel> UpdatedSquaresCollections;
        public readonly DateTime UpdateTime;

        public PvpUpdatedCardModel(string userId, bool isUserCard,
            IReadOnlyList<PvpUpdatedSquaresCollectionModel> updatedSquaresCollections, DateTime updateTime)
        {
            UserId = userId;
            IsUserCard = isUserCard;
            UpdatedSquaresCollections = updatedSquaresCollections;
            UpdateTime = updateTime;
        }
    }
}
