/*
 * Summary popup of the mini-game, with small-win rows and their total, a gem amount and chest
 * placeholders. SetSummaryMod takes three flags for small wins, chests and gems; ShowAsync is
 * awaited and CloseClicked reports closing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary
{
    public interface IGemsCardsMinigameSummaryView : IContentView
    {
        event Action CloseClicked;

        IReadOnlyList<ContainerNode> ChestPlaceholders { get; }
        void SetSmallWinItems(IReadOnlyList<IGemsCardsMinigameSummaryItemView> itemsViews, long totalAmount);
        void SetSummaryMod(bool hasSmallWinItems, bool hasChestItems, bool hasGemsItems);

        void SetGemsAmount(long gemsAmount);

        Task ShowAsync();
    }
}
