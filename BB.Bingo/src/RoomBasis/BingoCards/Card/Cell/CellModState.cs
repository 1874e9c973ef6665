/*
 * Names the states of a cell mod: waiting for activation, active and collected.
 * WaitingForActivation is 0 and so is the default value.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell;

public enum CellModState {
    WaitingForActivation,
    Active,
    Collected
}
