using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.PickPack.Common.Models
{
    /// <summary>
    /// The round's side of the event: the points after and before the round, the best pack they
    /// reach and the items the cards of each mode and bundle carry.
    /// </summary>
    internal class PickPackRoundModel
    {
        public readonly int Points;
        public readonly int PointsBeforeRound;
        public readonly int MaxAvailablePackId;
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;

        public PickPackRoundModel(int collectedPoints, int pointsBeforeRound, int maxAvailablePackId,
            IReadOnlyCollection<RoundItemsModel> items)
        {
            Points = collectedPoints;
            PointsBeforeRound = pointsBeforeRound;
            MaxAvailablePackId = maxAvailablePackId;
            ItemsOnCards = items;
        }
    }
}
