/*
 * Contract for one disposable bingo card. It exposes its view, cells keyed by ball number and by
 * cell index, an id, activation and freeze state, and the grid size. Initialization takes silent
 * mods, and cell mods are updated, applied or revoked with or without animation. Daubed numbers
 * and squares are read back as arrays.
 */
using Facebook.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using Core.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    public interface IBingoCard : IDisposable
    {
        event Action<IBingoCard> Activated;
        event Action<IBingoCard> Deactivated;

        ICardView View { get; }
        IReadOnlyCollection<ICardCell> Cells { get; }
        /// <summary>
        /// Looks up cells keyed by ball number; the next property keys them by cell index.
        /// </summary>
        IReadOnlyDictionary<int, ICardCell> CellsByBallNumbers { get; }
        IReadOnlyDictionary<int, ICardCell> CellsByIndexes { get; }
        bool IsActive { get; }
        int Id { get; }
        int CollectionId { get; }
        AsyncEvent OnActivated { get; }
        bool IsFrozen { get; }
        int ColumnsCount { get; }
        int RowsCount { get; }
        /// <summary>
        /// A read-only list holding one count of hidden cells per row.
        /// </summary>
        IReadOnlyList<int> HiddenCellsPerRowCount { get; }
        bool IsButtonBlinking { get; }

        Task InitializeAsync(BingoModifiers[] silentMods, CancellationToken token);
        Task ActivateAsync(CancellationToken token);
        void Deactivate();
        Task UpdateModsAsync(IReadOnlyCollection<CellModModel> mods, bool isAnimated, CancellationToken token);
        void StopAllAnimations();
        void BlinkButton();
        Task ApplyModAsync(CellModModel mod, bool animated, CancellationToken token);
        Task RevokeModAsync(CellModModel mod, bool animated, CancellationToken token);
        int[] GetOccuredDaubedNumbers();
        BingoCardDaubModel[] GetOccuredDaubedSquares();
        /// <summary>
        /// Follows the TryGet pattern, returning the holder for a cell index through the out
        /// parameter together with a success flag.
        /// </summary>
        bool TryGetCellFeatureComponentHolder(int cellIndex, out Monosyne.Scene.Components.IControlComponentHolder holder);
    }
}
