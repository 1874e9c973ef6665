using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    /// <summary>
    /// The minions cards' mod applier: plays the show animation over the card's render node, then
    /// hands on to the card's own applier.
    /// </summary>
    internal interface IMinionsModApplyStrategy : IModApplyStrategy
    {
    }
}
