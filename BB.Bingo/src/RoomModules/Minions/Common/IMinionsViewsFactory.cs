/*
 * Declares async, cancellable creation of each minions view kind. Every call returns a concrete
 * OperationResult rather than the IOperationResult interface used by the merge and meta challenge
 * factories.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Minions.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal interface IMinionsViewsFactory
    {
        /// <summary>
        /// Each single-view call takes only a token.
        /// </summary>
        Task<OperationResult<IMinionsOverCardView>> CreateOverCardViewAsync(CancellationToken token);
        
        Task<OperationResult<IMinionsCreatureView>> CreateCreatureViewAsync(CancellationToken token);
        
        Task<OperationResult<IMinionsCreatureRoundRewardsView>> CreateCreatureRoundRewardsViewAsync(CancellationToken token);
        
        Task<OperationResult<IMinionsDaubEffectView>> CreateDaubEffectViewAsync(CancellationToken token);
        
        Task<OperationResult<IMinionsNotificationView>> CreateNotificationViewAsync(CancellationToken token);

        Task<OperationResult<IMinionsPreviewCardNotificationView>> CreatePreviewCardNotificationViewAsync(
            CancellationToken token);
        
        /// <summary>
        /// Only the preview card call needs extra input: a read-only list of bingo cards, yielding
        /// one array of preview card views.
        /// </summary>
        Task<OperationResult<IMinionsPreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards, CancellationToken token);
    }
}
