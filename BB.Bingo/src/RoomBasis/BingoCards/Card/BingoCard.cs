/*
 * Wraps one bingo card and its cells. The constructor builds a cell for each cell entry in the
 * model, pairs it with the view cell at the same position through the cell factory, and indexes
 * the cells by ball number and by index. The expected order is a single InitializeAsync call,
 * which applies only the silent mods without animation on a background thread, then ActivateAsync,
 * with Deactivate and Dispose later. Mods are routed to cells by index. A mod is skipped when its
 * cell already has that mode active or is validly daubed. The model object stores the active flag
 * and the current mod list, which these methods read and replace.
 */
using Facebook.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using XLog;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    internal class BingoCard : IBingoCard
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BingoCard", LogCategory.Bingo);
        private readonly ICardCellFactory _cardCellFactory;

        private readonly BingoCardModel _model;
        private bool _initialized;
        public event Action<IBingoCard> Activated = a => { };
        public event Action<IBingoCard> Deactivated = a => { };
        public AsyncEvent OnActivated { get; } = new AsyncEvent();

        public BingoCard(ICardView view, BingoCardModel model, ICardCellFactory cardCellFactory)
        {
            _cardCellFactory = cardCellFactory;
            View = view;
            _model = model;

            ConstructCells();
        }

        public bool IsActive => _model.IsActive;
        public int Id => _model.CardId;
        public int CollectionId => _model.CollectionId;
        /// <summary>
        /// A card counts as frozen when every cell view is disabled and the bingo button is either
        /// unsupported or disabled.
        /// </summary>
        public bool IsFrozen => View.CellsViews.All(v => !v.Enabled) && !(View.IsBingoButtonSupported && View.BingoButtonView.Enabled);

        public ICardView View { get; }
        public IReadOnlyCollection<ICardCell> Cells { get; private set; }
        public IReadOnlyDictionary<int, ICardCell> CellsByBallNumbers { get; protected set; }
        public IReadOnlyDictionary<int, ICardCell> CellsByIndexes { get; protected set; }
        public int ColumnsCount => _model.ColumnsCount;
        public int RowsCount => _model.RowsCount;
        public IReadOnlyList<int> HiddenCellsPerRowCount => _model.HiddenCellsPerRowCount;
        public bool IsButtonBlinking { get; private set; }

        public override string ToString()
        {
            return $"[Card id: {_model.CardId}, cellData: {_model.Cells}, mods: {_model.Mods}, occuredDaubedNumbers: {GetOccuredDaubedNumbers()}]";
        }

        public Task InitializeAsync(BingoModifiers[] silentMods, CancellationToken token)
        {
            // This guard uses its own flag rather than IsActive, so a second call throws even if
            // the card was never activated.
            if (_initialized)
                throw new BingoGameException($"Try initialize card twice. CardId: {Id}.");
            _initialized = true;

            // Only mods whose type appears in silentMods are applied here. The predicate returns
            // false for each of them, so they appear without animation.
            var modsModels = _model.Mods
                .Where(m => silentMods.Contains(m.Type))
                .ToArray();

            return AsyncOps.TryOnBackgroundThread(() => ApplyModsAsync(modsModels, _ => false, token), token);
        }

        public async Task ActivateAsync(CancellationToken token)
        {
            if (IsActive)
            {
                Log.Warn($"Try activate card twice. CardId: {Id}.");
                return;
            }

            // The flag is set before any await, so a second call made while activation is still
            // running returns at the IsActive check.
            _model.IsActive = true;

            Cells.ForEach(c => c.Activate());

            var waitingForActivationCellMods = _model.Mods
                .Where(x => x.State == CellModState.WaitingForActivation)
                .ToArray();

            if (waitingForActivationCellMods.Any())
            {
                // A mod waiting for activation animates only if the card view is visible when that
                // mod is applied.
                await ApplyModsAsync(waitingForActivationCellMods, m => View.Visible, token);
            }

            // On cancellation the grace presses and both activation events are skipped, but the
            // card stays marked active.
            if (token.IsCancellationRequested)
                return;

            Cells.ForEach(c =>
            {
                // A cell where grace occurred but no daub was made is pressed for the player with
                // the Grace initiator.
                if (c.IsGraceOccurred && !c.IsDaubed)
                {
                    c.ForcePress(CellPressInitiator.Grace);
                }
            });

            // Async listeners are awaited before the synchronous Activated event fires.
            await OnActivated.Fire();
            Activated(this);
        }

        public Task UpdateModsAsync(IReadOnlyCollection<CellModModel> mods, bool isAnimated, CancellationToken token)
        {
            // The whole list is replaced. Mods left out of the new list are not revoked here.
            _model.Mods = mods;
            return ApplyModsAsync(_model.Mods, m => isAnimated && View.Visible, token);
        }

        public void Deactivate()
        {
            _model.IsActive = false;
            View.DeactivateBingoButton();
            View.Enabled = false;
            Cells.ForEach(c => c.Deactivate());

            Deactivated(this);
        }

        public Task ApplyModAsync(CellModModel mod, bool animated, CancellationToken token)
        {
            // A mod whose index matches no cell is ignored.
            if (!CellsByIndexes.TryGetValue(mod.Index, out var cell))
                return Task.CompletedTask;

            // The mod is not applied again if the cell already has this mod type active or holds a
            // valid daub.
            var isCellOccurred = cell.WithActiveMode(mod.Type) || cell.IsValidDaubed;
            return isCellOccurred ? Task.CompletedTask : cell.ApplyModAsync(mod, animated, token);
        }

        public Task RevokeModAsync(CellModModel mod, bool animated, CancellationToken token)
        {
            return !CellsByIndexes.TryGetValue(mod.Index, out var cell) ? Task.CompletedTask : cell.RevokeModAsync(mod, animated, token);
        }

        public void StopAllAnimations()
        {
            Cells.ForEach(c => c.StopAllAnimations());
        }

        public void BlinkButton()
        {
            IsButtonBlinking = true;
            View.BingoButtonView.ToBlinkState();
        }

        public void Dispose()
        {
            // The view is detached from its parent before being disposed. The cell factory is
            // disposed last, after every cell.
            if (View.HasParent()) View.RemoveFromParent();

            View.Dispose();
            Cells.ForEach(c => c.DisposeIfNotNull());
            _cardCellFactory.Dispose();
        }

        /// <summary>
        /// The predicate decides animation for each mod separately. For example, UpdateModsAsync
        /// passes isAnimated &amp;&amp; View.Visible for every mod.
        /// </summary>
        private Task ApplyModsAsync(IReadOnlyCollection<CellModModel> mods, Func<CellModModel, bool> isModAnimated, CancellationToken token)
        {
            var tasks = mods
                .Select(m => ApplyModAsync(m, isModAnimated(m), token))
                .ToArray();

            // An empty mod list yields a completed task.
            return tasks.Any() ? Task.WhenAll(tasks) : Task.CompletedTask;
        }

        public int[] GetOccuredDaubedNumbers()
        {
            return Cells
                .Where(c => c.IsOccurred && c.IsDaubed)
                .Select(c => c.Number)
                .ToArray();
        }

        /// <summary>
        /// Unlike GetOccuredDaubedNumbers, this leaves out cells waiting for an undaub and reports
        /// whether each daub is valid.
        /// </summary>
        public BingoCardDaubModel[] GetOccuredDaubedSquares()
        {
            return Cells
                .Where(c => c.IsOccurred && c.IsDaubed && !c.IsWaitingForUndaub)
                .Select(c => new BingoCardDaubModel { Number = c.Number, IsValidDaub = c.IsValidDaubed })
                .ToArray();
        }
        
        /// <summary>
        /// Returns false when no cell has this index or when the cell view has no feature mod view.
        /// </summary>
        public bool TryGetCellFeatureComponentHolder(int cellIndex, out IControlComponentHolder holder)
        {
            holder = null;

            if (!CellsByIndexes.TryGetValue(cellIndex, out var cell))
                return false;

            holder = cell.View.GetFeatureModView();
            return holder != null;
        }

        private void ConstructCells()
        {
            // Both maps use Add, so a repeated ball number or cell index throws and the card
            // cannot be constructed.
            var cellsByNumbers = new Dictionary<int, ICardCell>();
            var cellsByIndexed = new Dictionary<int, ICardCell>();
            var cardCells = new ICardCell[_model.Cells.Count];

            for (var i = 0; i < cardCells.Length; i++)
            {
                var cellNumber = _model.Cells[i].Number;
                var isHidden = _model.Cells[i].IsHidden;
                var cellModel = new CardCellModel(_model.RoundId, _model.CardId, i, cellNumber, isHidden);
                // Cell i uses view cell i, so the view must have at least as many cell views as
                // the model has cells.
                ICardCellView cellView = View.CellsViews[i];
                ICardCell cell = _cardCellFactory.Create(cellModel, cellView);

                cellsByNumbers.Add(cellNumber, cell);
                cellsByIndexed.Add(cell.Index, cell);
                cardCells[i] = cell;
            }

            CellsByBallNumbers = cellsByNumbers;
            CellsByIndexes = cellsByIndexed;
            Cells = cardCells;
        }
    }
}
