/*
 * Declares one way of handling a daub on a cell. A strategy reports whether it applies to a press
 * and power-up type, whether the cell can be daubed, whether the daub is valid and whether a daub
 * sound may play. Valid and invalid daubs get separate async handlers that take a cancellation
 * token. Each strategy exposes a Priority.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.PowerUps.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;

public interface IDaubStrategy {
    DaubStrategyPriority Priority { get; }

    /// <summary>
    /// Only this check also receives the PowerUpType; the other members see only the cell and the
    /// initiator.
    /// </summary>
    bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType);
    bool CanDaub(ICardCell cell, CellPressInitiator initiator);
    void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator);

    bool DaubIsValid(ICardCell cell, CellPressInitiator initiator);
    Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token);
    Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token);
    bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator);
}
