/*
 * The mini-game form of a sub-game view. It takes tile reward views, reveals all tiles
 * asynchronously with cancellation, and plays win items for a summary model. TileRevealed and
 * RevealAllClicked report player input, while the flash toggle component and the loot-table
 * container are exposed to callers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ScratchCards.Models;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameMiniGameView : IScratchCardsSubGameView
    {
        event Action TileRevealed;
        event Action RevealAllClicked;
        
        IScratchCardsSubGameMiniGameToggleComponent FlashToggleComponent { get; }
        ContainerNode LootTableContainer { get; }
        void SetTiles(IReadOnlyList<IScratchCardsTileRewardView> tiles);
        void Show();
        void DisableRevealButton();
        Task RevealAllTilesAsync(CancellationToken cancellationToken);
        Task PlayWinItemsAsync(ScratchCardsSummaryItemModel model);
    }
}
