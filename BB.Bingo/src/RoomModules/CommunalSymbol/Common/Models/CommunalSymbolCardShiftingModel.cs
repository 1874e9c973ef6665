/*
 * Packs one card's effect with its own cancellation token and a flag marking it as the last card
 * to shift. This model is carried by the aggregator's shifting request.
 */
using System.Threading;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolCardShiftingModel
    {
        public readonly CommunalSymbolCardEffectModel CardEffectModel;
        /// <summary>
        /// The token is per card, so one card's shifting can be cancelled without touching the
        /// others.
        /// </summary>
        public readonly CancellationToken CardShiftingToken;
        public readonly bool IsLastShiftingCard;

        public CommunalSymbolCardShiftingModel(CommunalSymbolCardEffectModel cardEffectModel, 
            CancellationToken cardShiftingToken, bool isLastShiftingCard)
        {
            CardEffectModel = cardEffectModel;
            CardShiftingToken = cardShiftingToken;
            IsLastShiftingCard = isLastShiftingCard;
        }
    }
}
