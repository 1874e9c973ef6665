/*
 * Runs the secret key presentation for one bingo card. On start it listens for the card's
 * activation and for valid daubs in the room. On the first activation, a card with no secret key
 * cell makes the controller stop. Otherwise the controller loads an icon onto the card's bingo
 * button, shows it, and, if a secret key cell is already collected, chains that cell's daub
 * animation after it. Later valid daubs on this card's secret key cell play the pick effect, a key
 * flying into the icon, and the icon's found state. The icon view loaded at activation is shared
 * by these steps and removed on dispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Bingo.RoomModules.SecretKey.Round.Views;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    internal class SecretKeyCardController : ControllerBase
    {
        private const string IconShowId = "sound_icon_show";

        private const string PickId = "sound_pick";

        private readonly ISecretKeyCardAnimationFactory _animationFactory;

        private readonly IFramePulse _framePulse;

        private readonly IBingoCard _card;

        private readonly BingoEventAggregator _eventAggregator;

        private readonly IBingoRoomLayoutView _bingoRoomLayout;

        private readonly IBingoSoundPlayer _soundPlayer;

        private readonly IActionRunner _actionRunner;
        private readonly ISecretKeyCardViewsAbstractFactory _cardViewsAbstractFactory;
        private ISecretKeyCardIconView _secretKeyCardIconView;

        public SecretKeyCardController(Parameters parameters, ISecretKeyCardAnimationFactory animationFactory, BingoEventAggregator eventAggregator,
                IBingoRoomLayoutView bingoRoomLayout, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, IActionRunner actionRunner,
                ISecretKeyCardViewsAbstractFactory cardViewsAbstractFactory)
        {
            _animationFactory = animationFactory;
            // Animations tick on the card view's own frame pulse.
            _framePulse = parameters.Card.View.FramePulse;
            _card = parameters.Card;
            _eventAggregator = eventAggregator;
            _bingoRoomLayout = bingoRoomLayout;
            // The sound player is chosen for the SecretKey modifier; both sound ids above are
            // played through it.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.SecretKey);
            _actionRunner = actionRunner;
            _cardViewsAbstractFactory = cardViewsAbstractFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
            _card.OnActivated.Fired += OnAppearingAsync;
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _card.OnActivated.Fired -= OnAppearingAsync;
        }

        protected override void OnDispose()
        {
            // The icon exists only if activation loaded it, so it is removed from the bingo button
            // only in that case.
            if (_secretKeyCardIconView != null)
            {
                _card.View.BingoButtonView.RemoveChild(_secretKeyCardIconView, ComponentRemoveMode.Destroy);
                _secretKeyCardIconView?.Dispose();
            }
        }

        private async Task OnAppearingAsync()
        {
            // Unsubscribing on the first call makes the appearing sequence run at most once per
            // subscription, even if the card is activated again.
            _card.OnActivated.Fired -= OnAppearingAsync;
            if (IsCardHasSecretKey())
            {
                var appearingAnimations = await GetAppearingAnimationsAsync();
                // Each await can outlast the controller. Checking IsControllerAlive afterwards
                // keeps actions from being built or run for a controller that is no longer alive.
                if(!IsControllerAlive) return;
                // Covers a secret key cell that is already collected at activation: its daub
                // animation is appended after the icon appears.
                var cell = GetDaubedSecretKeyCell();
                if (cell != null)
                {
                    var secretKeyDaubAnimation = await GetSecretKeyDaubAnimationsAsync(cell);
                    if(!IsControllerAlive) return;
                    appearingAnimations = new Sequence(appearingAnimations, secretKeyDaubAnimation);
                }

                await _actionRunner.RunAsync(appearingAnimations, _framePulse, StopToken);
            }
            else
            {
                // A card without a secret key cell has nothing to show, so the controller stops
                // itself.
                Stop();
            }
        }

        /// <summary>
        /// Handles daubs from the whole room, so it filters down to this card's secret key cells
        /// before loading and running the daub animation.
        /// </summary>
        private async void OnValidDaub(ICardCell cell)
        {
            // Example: a daub on another card fails the CardId check. A daub on a plain cell of
            // this card has no SecretKey mod, so All(...) is true and the method returns.
            if (cell.CardId != _card.Id || cell.Mods.All(mod => mod.Type != BingoModifiers.SecretKey))
            {
                return;
            }

            var daubAnimation = await GetSecretKeyDaubAnimationsAsync(cell);
            if(!IsControllerAlive) return;
            await _actionRunner.RunAsync(daubAnimation, _framePulse, StopToken);
        }

        private bool IsCardHasSecretKey()
        {
            return _card.Cells.Any(cell => cell.Mods.Any(mod => mod.Type == BingoModifiers.SecretKey));
        }

        private ICardCell GetDaubedSecretKeyCell()
        {
            // Takes the first cell reported as collected for SecretKey; null when there is none.
            return _card.Cells.FirstOrDefault(cell => cell.WithCollectedMode(BingoModifiers.SecretKey));
        }

        private async Task<AbstractAction> GetAppearingAnimationsAsync()
        {
            const string secretKeyIconObject = "bingo_btn_icon.object";
            var result = await _cardViewsAbstractFactory.CreateAsync<ISecretKeyCardIconView>(
                secretKeyIconObject, StopToken);
            // When this returns early, the icon field stays null, and any later daub animation
            // becomes an empty action.
            if (!IsControllerAlive || result.IsCancelled)
            {
                return new EmptyIntervalAction(0f);
            }

            _secretKeyCardIconView = result.Result;
            // The icon is attached before its show animation runs. It is kept in the field so the
            // flying key has a target and dispose can remove it.
            _card.View.BingoButtonView.AddChild(_secretKeyCardIconView);
            return new Sequence(
                    new FuncAction(() => _soundPlayer.PlaySound(IconShowId, false, false, true), true),
                    _secretKeyCardIconView.Show()
            );
        }

        private async Task<AbstractAction> GetSecretKeyDaubAnimationsAsync(ICardCell cell)
        {
            // Without the icon there is no target for the flying key, so a zero-length empty
            // action is returned.
            if (_secretKeyCardIconView == null)
            {
                return new EmptyIntervalAction(0f);
            }

            var announcer = _bingoRoomLayout.GetNode<ContainerNode>("announcer");
            // Both views start loading before either is awaited, so the two loads run
            // concurrently.
            var daubedAnimationTask = _animationFactory.GetSecretKeyDaubedAnimationAsync(cell, _card.View, announcer, StopToken);
            var flyToIconAnimationTask = _animationFactory.GetFlyingKeyFromCellToIconAsync(cell, _card.View, announcer, _secretKeyCardIconView.IconStates, StopToken);
            await Task.WhenAll(daubedAnimationTask, flyToIconAnimationTask);
            if(!IsControllerAlive) return new EmptyIntervalAction(0f);
            // Order: pick sound, pick effect, flight to the icon, then the icon's found state.
            return new Sequence(
                    new FuncIntervalAction(() => _soundPlayer.PlaySound(PickId, false, false, true), true),
                    daubedAnimationTask.Result,
                    flyToIconAnimationTask.Result,
                    _secretKeyCardIconView.Found()
            );
        }

        public class Parameters
        {
            public Parameters(IBingoCard card)
            {
                Card = card;
            }

            public IBingoCard Card { get; }
        }
    }
}
