/*
 * Daub strategy for cells that carry either match-two-daubs modifier while the module is active.
 * Any press is allowed and may toggle the daub, and validity is taken from the cell itself. On a
 * valid daub the cell's mods are collected, with the per-cell animation unless a mod is matched,
 * and then XP is applied.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common;
using BB.Features.PowerUps.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.MatchTwoDaubs
{
    internal class MatchTwoDaubsDaubStrategy : IDaubStrategy
    {
        private readonly IMatchTwoDaubsInfoProvider _matchTwoDaubsInfoProvider;

        public DaubStrategyPriority Priority => DaubStrategyPriority.MatchTwoDaubs;

        public MatchTwoDaubsDaubStrategy(IMatchTwoDaubsInfoProvider matchTwoDaubsInfoProvider)
        {
            _matchTwoDaubsInfoProvider = matchTwoDaubsInfoProvider;
        }

        public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
        {
            var hasMod = cell.WithActiveMode(BingoModifiers.MatchTwoDaubsFirst, BingoModifiers.MatchTwoDaubsSecond);

            return _matchTwoDaubsInfoProvider.IsActive && hasMod;
        }

        public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
        {
            return true;
        }

        public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
        {
            // A manual press toggles the daub state. Auto-daub and grace presses always set the
            // cell to daubed, so they never un-daub it.
            var daubed = !cell.IsDaubed
                         || initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.Grace);

            cell.SetDaubState(daubed);
        }

        public Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
        {
            return true;
        }

        public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
        {
            return cell.IsValidDaubed;
        }

        public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
        {
            // If any active mod is matched, the mods are collected at once without the per-cell
            // collect animation. Otherwise the animated collect is awaited.
            var hasMatchingTwoDaubMod = cell.ActiveMods().Any(m => _matchTwoDaubsInfoProvider.IsDaubersMatched(m.Type));
            if (!hasMatchingTwoDaubMod)
            {
                await cell.CollectActiveModsAnimatedAsync(token);
            }
            else
            {
                cell.CollectActiveMods();
            }

            // A cancelled token at this point skips the XP award.
            if (token.IsCancellationRequested)
            {
                return;
            }

            cell.ApplyXp();
        }
    }
}
