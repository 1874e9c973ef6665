/*
 * Handles presses on cells with an active CatchToCollect mod. Every press may daub, and validity
 * comes from the cell's daub state. A valid daub collects the active mods with animation and then
 * applies XP.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.CatchToCollect.Round;

internal class CatchToCollectDaubStrategy : IDaubStrategy
{
    public DaubStrategyPriority Priority => DaubStrategyPriority.CatchBird;

    public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
    {
        return cell.WithActiveMode(BingoModifiers.CatchToCollect);
    }

    public bool CanDaub(ICardCell cell, CellPressInitiator initiator) => true;

    public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
    {
        // A press is valid if the cell isn't daubed yet, or if it comes from AutoDaubFeature or
        // Grace even on a daubed cell. A second manual tap on a daubed cell sets false.
        var isValid = !cell.IsDaubed || initiator
            is CellPressInitiator.AutoDaubFeature
            or CellPressInitiator.Grace;
        cell.SetDaubState(isValid);
    }

    public Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token) => Task.CompletedTask;

    public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
    {
        // The daub sound plays only while the cell is not yet validly daubed.
        return !cell.IsValidDaubed;
    }

    public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
    {
        return cell.IsValidDaubed;
    }

    public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
    {
        await cell.CollectActiveModsAnimatedAsync(token);
        // XP is skipped when the collect animation was cancelled.
        if (token.IsCancellationRequested) return;

        cell.ApplyXp();
    }
}
