/*
 * Creates Hidden Items views asynchronously, each call cancellable by a token. It builds a round
 * fly item for a mode index, a stats patterns view, a card tile animation view, and preview card
 * views for a list of bingo cards. The first three come back inside an OperationResult, while the
 * preview views come back as an IOperationResult holding an array.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views;
using Core;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal interface IHiddenItemsViewsFactory
    {
        Task<OperationResult<IHiddenItemsRoundFlyItemView>> CreateRoundFlyItemViewAsync(int currentMode, CancellationToken token);

        Task<OperationResult<Assets.IContentView>> CreateStatsPatternsViewAsync(CancellationToken token);

        Task<OperationResult<IHiddenItemsCardTileAnimationView>> CreateCardTileUnderAnimationViewAsync(
            CancellationToken token);

        Task<IOperationResult<IHiddenItemsPreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards,
            CancellationToken token);
    }
}
