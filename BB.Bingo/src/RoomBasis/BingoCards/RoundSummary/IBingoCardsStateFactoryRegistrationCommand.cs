/*
 * A parameterless command object with a single void Execute call.
 */
namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary;

internal interface IBingoCardsStateFactoryRegistrationCommand {
    void Execute();
}
