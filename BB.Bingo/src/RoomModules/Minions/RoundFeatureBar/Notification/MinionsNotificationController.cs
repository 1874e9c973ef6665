/*
 * Shows a one-shot notification under the layout's "scroll_Icon" node when a creature is released
 * for a card whose view is hidden. It shows only while no scroll is running and no other
 * notification is in flight. OnStart creates an animation token source linked to StopToken and
 * subscribes to releases; OnStop undoes both subscriptions and disposes that source. For each
 * notification the factory builds a view, which is attached, shown, hidden and removed in turn. A
 * scroll starting mid-show cancels the show wait, so hiding begins early; the scroll handler is
 * attached only while a view is on screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Notification
{
    internal class MinionsNotificationController : ControllerBase
    {
        private readonly IMinionsCommunicationService _minionsCommunicationService;
        private readonly IScrollStatusService _scrollStatusService;
        private readonly IMinionsViewsFactory _minionsViewsFactory;
        private readonly ContainerNode _scrollIconPlaceholder;
        private readonly IReadOnlyList<IBingoCard> _cards;
        
        private IMinionsNotificationView _notificationView;
        /// <summary>
        /// Created in OnStart, linked to StopToken, and cancelled by a scroll start so that the
        /// show wait ends early.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _animationTokenSource;
        /// <summary>
        /// Set and cleared around the whole await in OnCreatureReleased, so a release arriving
        /// while a notification is in flight is dropped rather than queued.
        /// </summary>
        private bool _isNotificationViewActive;
        
        public MinionsNotificationController(
            IMinionsCommunicationService minionsCommunicationService,
            IScrollStatusService scrollStatusService,
            IMinionsViewsFactory minionsViewsFactory,
            IBingoRoomLayoutView roomLayoutView,
            Parameters parameters)
        {
            _minionsCommunicationService = minionsCommunicationService;
            _scrollStatusService = scrollStatusService;
            _minionsViewsFactory = minionsViewsFactory;
            _scrollIconPlaceholder = roomLayoutView.GetNode<ContainerNode>("scroll_Icon");
            _cards = parameters.Cards;
        }

        public override bool HasFastInitialization => true;

        #region Input

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _animationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
            // Subscribed only after the token source exists, because OnScrollStatusChanged and
            // ShowNotificationAsync both use it.
            _minionsCommunicationService.CreatureReleased.SubscribeWithReplay(OnCreatureReleased);
        }

        protected override void OnStop()
        {
            _minionsCommunicationService.CreatureReleased.Unsubscribe(OnCreatureReleased);
            // Needed here because a stop during the show returns before RemoveNotification, which
            // would otherwise leave the handler attached.
            _scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;
            _animationTokenSource.Dispose();
        }

        protected override void OnDispose()
        {
        }
        
        #endregion

        #region Internal
        
        private void OnScrollStatusChanged(bool isScrollRunning)
        {
            // Only a scroll start matters; a scroll stop leaves the current animation alone.
            if(isScrollRunning)
            {
                _animationTokenSource.Cancel();
            }
        }

        private async void OnCreatureReleased(Common.Models.MinionsReleaseModel model)
        {
            // First throws if no card has model.CardId. A release for a card whose view is visible
            // gets no notification.
            if(_isNotificationViewActive || _scrollStatusService.IsScrollRunning || _cards.First(c => c.Id == model.CardId).View.Visible)
            {
                return;
            }

            _isNotificationViewActive = true;
            await ShowNotificationAsync();
            // Also reached after the early returns inside ShowNotificationAsync, because those
            // return normally.
            _isNotificationViewActive = false;
        }

        private async Task ShowNotificationAsync()
        {
            var notificationViewResult = await _minionsViewsFactory.CreateNotificationViewAsync(StopToken);
            // If loading was cancelled or the controller stopped meanwhile, any created view is
            // disposed instead of attached.
            if (notificationViewResult.IsCancelled || IsControllerDead)
            {
                notificationViewResult.DisposeIfCompleted();
                return;
            }
            _notificationView = notificationViewResult.Result;
            _scrollIconPlaceholder.AddChild(_notificationView);
            // Attached only once the view is on screen, so a scroll start can cut short only a
            // notification that is showing.
            _scrollStatusService.ScrollStatusChanged += OnScrollStatusChanged;
            // Awaited against the animation token, so a scroll start ends this wait and the hide
            // follows at once.
            await _notificationView.ShowAsync().WithFastCancellationSafe(_animationTokenSource.Token);
            if(IsControllerDead) return;
            // The hide waits on StopToken, not the animation token, so a scroll start does not cut
            // the hide short.
            await _notificationView.HideAsync().WithFastCancellationSafe(StopToken);
            RemoveNotification();
        }

        private void RemoveNotification()
        {
            _scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;
            _scrollIconPlaceholder.RemoveChild(_notificationView, ComponentRemoveMode.Prune);
            _notificationView = null;
        }
        
        #endregion

        public class Parameters
        {
            public readonly IReadOnlyList<IBingoCard> Cards;

            public Parameters(IReadOnlyList<IBingoCard> cards)
            {
                Cards = cards;
            }
        }
    }
}
