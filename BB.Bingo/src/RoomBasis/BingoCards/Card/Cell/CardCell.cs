/*
 * Represents one bingo card cell: its state lives in a CardCellModel, it drives an ICardCellView,
 * and it hands daub, XP and mod visuals to the injected appliers. Player clicks arrive from the
 * view, are filtered here and re-raised as Clicked with an initiator, which a listener such as
 * CardCellController turns into daub decisions. Mods are added through ApplyModAsync. A FreeSpace
 * mod is collected at once, while other mods become Active until a collect method marks them
 * Collected and raises ModCollected. Daubing is idempotent: activating an already daubed cell or
 * deactivating an undaubed one changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    internal class CardCell : ICardCell
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CardCell), LogCategory.Bingo);

        /// <summary>
        /// Events start with empty handlers so they can be raised without null checks even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<ICardCell, CellPressInitiator> Clicked = (a, b) => { };
        public event Action<CellModModel> ModCollected = (a) => { };
        public event Action<ICardCell, CardCellTextStyle> TextStyleChanged = (a, b) => { };

        private readonly IDaubApplier _daubApplier;
        private readonly IXpApplier _xpApplier;
        private readonly IModApplier _modApplier;
        private readonly IErrorHandler _errorHandler;

        private readonly CardCellModel _model;

        public CardCell(
            CardCellModel model,
            ICardCellView view,
            IDaubApplier daubApplier,
            IXpApplier xpApplier,
            IModApplier modApplier,
            IErrorHandler errorHandler)
        {
            _daubApplier = daubApplier;
            _xpApplier = xpApplier;
            _modApplier = modApplier;
            _errorHandler = errorHandler;

            _model = model;

            View = view;
            View.Clicked += OnClicked;
            // Forwards the view's text style changes with this cell attached as the sender.
            View.TextStyleChanged += ts => TextStyleChanged(this, ts);
        }

        public ICardCellView View { get; }

        public IList<CellModModel> Mods => _model.Mods;

        public int Number => _model.Number;
        public int CardId => _model.CardId;
        public int Index
        {
            get => _model.Index;
            set => _model.Index = value;
        }

        public string RoundId => _model.RoundId;

        public bool IsOccurred
        {
            get => _model.IsOccured;
            set => _model.IsOccured = value;
        }
        public bool IsGraceOccurred
        {
            get => _model.IsGraceOccurred;
            set => _model.IsGraceOccurred = value;
        }
        public bool IsValidDaubed => _model.IsValidDaubed;
        public bool IsLazyValidDaubed => _model.IsLazyValidDaubed;
        public bool IsActive => _model.IsActive;

        public bool IsDaubed => _model.IsDaubed;
        public bool IsWaitingForUndaub { get; set; }
        public CellPressInitiator? PressInitiator { get; private set; }

        public bool IsHidden => _model.IsHidden;

        /// <summary>
        /// Records the initiator and raises Clicked directly, so unlike a player click it skips the
        /// valid-daubed, hidden and inactive checks in OnClicked; ApplyModAsync relies on this for
        /// FreeSpace cells, which are deactivated before being pressed.
        /// </summary>
        public void ForcePress(CellPressInitiator initiator)
        {
            PressInitiator = initiator;
            Clicked(this, initiator);
        }

        /// <summary>
        /// Passing applyDaub as false changes only the model and the view and leaves the daub
        /// applier uncalled.
        /// </summary>
        public void SetDaubState(bool active, bool applyDaub = true)
        {
            Log.Info($"Set daub state: cell index {Index}, initiator {PressInitiator}, active {active}, apply daub {applyDaub}. Card id {CardId}.");

            if (active)
            {
                ActivateDaub(applyDaub);
            }
            else
            {
                DeactivateDaub();
            }
        }

        private void ActivateDaub(bool applyDaub)
        {
            // A repeated activation returns here, so the view and the daub applier see only the
            // first one.
            if (IsDaubed)
            {
                return;
            }

            // The model setter recomputes IsValidDaubed from the current occurred flag, so the
            // view below receives the updated validity.
            _model.IsDaubed = true;
            View.ActivateDaub(IsOccurred, IsValidDaubed);

            if (applyDaub)
            {
                _daubApplier.ApplyTo(this);
            }
        }

        private void DeactivateDaub()
        {
            if (!IsDaubed)
            {
                return;
            }

            // Removing a valid daub is reported to the error handler, but the daub is still
            // removed.
            if (IsValidDaubed)
            {
                var message = $"Deactivate valid daub, cell index {Index}, initiator {PressInitiator}. Card id {CardId}.";
                _errorHandler.Handle(new ReportableError(CustomErrorCode.BingoNotAppliedDeactivateValidDaub, message));
            }

            _model.IsDaubed = false;
            View.DeQueueDaubText();
            View.DeactivateDaub();
        }

        public void Dispose()
        {
            // Deactivating sets the model inactive and disables the view button before the click
            // handler is detached.
            Deactivate();
            View.Clicked -= OnClicked;
        }

        public void Activate()
        {
            _model.IsActive = true;
            View.Enabled = true;
        }

        public void Deactivate()
        {
            _model.IsActive = false;
            View.Enabled = false;
        }

        /// <summary>
        /// True when any active mod has one of the given types; with no types passed the result is
        /// false.
        /// </summary>
        public bool WithActiveMode(params BingoModifiers[] types)
        {
            return types.Any(t => ActiveMods().Any(m => m.Type == t));
        }

        public bool WithCollectedMode(params BingoModifiers[] types)
        {
            return CollectedMods().Any(m => types.Contains(m.Type));
        }

        public CellModModel[] ActiveMods() => Mods.Where(m => m.State == CellModState.Active).ToArray();
        public CellModModel[] CollectedMods() => Mods.Where(m => m.State == CellModState.Collected).ToArray();

        /// <summary>
        /// All active mods are collected concurrently, and each is marked Collected only after its
        /// own animation finishes; with none active a completed task is returned.
        /// </summary>
        public Task CollectActiveModsAnimatedAsync(CancellationToken token)
        {
            var mods = ActiveMods();

            return mods.Length == 0
                ? Task.CompletedTask
                : Task.WhenAll(mods.Select(m => CollectModAnimatedAsync(m, token)));
        }

        /// <summary>
        /// Marks every active mod Collected at once and raises ModCollected for each, without any
        /// animation.
        /// </summary>
        public void CollectActiveMods()
        {
            var mods = ActiveMods();

            if (mods.Length == 0)
            {
                return;
            }

            mods.ForEach(CollectMod);
        }

        public Task RevokeModAsync(CellModModel mod, bool animated, CancellationToken token)
        {
            // Clears every mod on the cell, not only the one passed, before the applier revokes
            // that mod's visuals.
            Mods.Clear();
            return _modApplier.RevokeAsync(View, mod, animated, token);
        }

        public void StopAllAnimations()
        {
            _xpApplier.StopAllAnimations();
            _modApplier.StopAllAnimations();
        }

        /// <summary>
        /// Starts the XP animation on the view without waiting for it to finish.
        /// </summary>
        public void ApplyXp() => _xpApplier.ApplyXpAnimationAsync(View);

        /// <summary>
        /// A mod arriving on a cell that is daubed but not valid first removes that daub. For a
        /// FreeSpace mod the cell is marked occurred before being daubed, so the model computes the
        /// daub as valid. The cell is then deactivated against player clicks, and ForcePress raises
        /// Clicked with the FreeSpace initiator. Any other mod becomes Active and waits to be
        /// collected.
        /// </summary>
        public Task ApplyModAsync(CellModModel mod, bool animated, CancellationToken token)
        {
            // Ignore mod applying if cell already valid daubed
            if (IsValidDaubed)
            {
                return Task.CompletedTask;
            }

            Log.Info($"Apply mod: type {mod.Type}, index {mod.Index}, state {mod.State}. Card id {CardId}. Cell is daubed {IsDaubed}, is valid daubed {IsValidDaubed}.");
            Mods.Add(mod);

            if (IsDaubed)
            {
                SetDaubState(false);
            }

            if (mod.Type == BingoModifiers.FreeSpace)
            {
                mod.State = CellModState.Collected;
                _model.IsOccured = true;
                Deactivate();
                SetDaubState(true);
                ForcePress(CellPressInitiator.FreeSpace);
            }
            else
            {
                mod.State = CellModState.Active;
            }

            return _modApplier.ApplyAsync(View, mod, animated, token);
        }

        private void OnClicked()
        {
            // Player clicks are ignored on valid daubed, hidden or inactive cells, while a cell
            // with an invalid daub can still be clicked again.
            if (IsValidDaubed || IsHidden || !_model.IsActive)
            {
                return;
            }

            PressInitiator = CellPressInitiator.Player;
            Clicked(this, CellPressInitiator.Player);
        }

        /// <summary>
        /// The state changes only after the applier's collect task completes; if awaiting it
        /// throws, the mod stays Active and ModCollected is not raised.
        /// </summary>
        private async Task CollectModAnimatedAsync(CellModModel mod, CancellationToken token)
        {
            await _modApplier.CollectModAsync(View, mod, token);
            CollectMod(mod);
        }

        private void CollectMod(CellModModel mod)
        {
            mod.State = CellModState.Collected;
            ModCollected(mod);
        }
    }
}
