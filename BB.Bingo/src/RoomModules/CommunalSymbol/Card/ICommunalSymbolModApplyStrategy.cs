using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    /// <summary>
    /// The mod apply strategy of communal-symbol cells; it wraps the card's base strategy.
    /// </summary>
    internal interface ICommunalSymbolModApplyStrategy : IModApplyStrategy
    {
    }
}
