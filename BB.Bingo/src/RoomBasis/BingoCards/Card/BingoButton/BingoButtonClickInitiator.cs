/*
 * Tells the button's Clicked listeners whether a player or a cheat triggered the click.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

public enum BingoButtonClickInitiator {
    Player,
    Cheat
}
