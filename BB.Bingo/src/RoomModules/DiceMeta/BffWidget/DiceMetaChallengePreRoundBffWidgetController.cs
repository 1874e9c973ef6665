/*
 * Shows the dice meta-challenge badge widget before a round and opens the meta challenge when it
 * is clicked. OnStart subscribes to card buying and then loads the widget view asynchronously. If
 * the load completes, it attaches the widget to the canvas and fills it from the module info
 * provider. The same dice count is also written to the featured-docks badge counter. Buying cards
 * hides the widget. OnStop undoes the subscription and the widget setup. After the challenge
 * screen closes, the click handler refreshes the dice count from the badge counter.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Utils;

namespace BB.Bingo.RoomModules.DiceMeta.BffWidget
{
    internal class DiceMetaChallengePreRoundBffWidgetController : ControllerBase
    {
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
        private readonly IDiceMetaModuleInfoProvider _moduleInfoProvider;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        /// <summary>
        /// Null until the view load in OnStart completes, and reset to null in OnStop; handlers
        /// that touch it must allow for that.
        /// </summary>
        private Views.IDiceMetaPreRoundWidgetView _widget;

        public DiceMetaChallengePreRoundBffWidgetController(IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
            BingoEventAggregator eventAggregator,
            IOpenMetaChallengeCommand openMetaChallengeCommand,
            IDiceMetaModuleInfoProvider moduleInfoProvider,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            _eventAggregator = eventAggregator;
            _openMetaChallengeCommand = openMetaChallengeCommand;
            _moduleInfoProvider = moduleInfoProvider;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The subscription happens before the await, so OnCardsBuying can fire while the
            // widget is still loading; that is why it uses a null-conditional call.
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            var result = await _diceMetaViewsFactory.CreateBffWidgetViewAsync(StopToken);

            // If the load did not complete, for example because StopToken was cancelled, nothing
            // is shown and _widget stays null.
            if (result.IsCompleted)
            {
                var widget = result.Result;
                _widget = widget;

                Canvas.AddChild(widget);
                widget.Clicked += OnWidgetClicked;
                widget.ShowWidget();

                widget.SetDiceCount(_moduleInfoProvider.RoundModel.ItemsProgressModel.Dice);
                widget.SetExpiration(_moduleInfoProvider.InfoModel.ExpirationDate);

                // Seeds the badge counter for this challenge id with the same dice value the
                // widget shows, so both start from the round model.
                _featuredDocksBadgeDataRepository.UpdateCounter(ItemType.MetaChallengeDice,
                    _moduleInfoProvider.InfoModel.MetaChallengeId,
                    _moduleInfoProvider.RoundModel.ItemsProgressModel.Dice);
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);

            // Teardown runs in reverse of setup: detach the click handler, remove from the canvas,
            // dispose, then clear the field.
            if (_widget != null)
            {
                _widget.Clicked -= OnWidgetClicked;
                Canvas.RemoveChild(_widget);
                _widget.Dispose();
                _widget = null;
            }
        }

        protected override void OnDispose() { }

        private void OnCardsBuying(int cardsCount) => _widget?.HideWidget();

        private async void OnWidgetClicked()
        {
            // Background music stays stopped only while the using block is open, which covers the
            // whole awaited challenge screen.
            using (_bingoRoomSoundPlayer.StopRoomBackMusicModal())
            {
                await _openMetaChallengeCommand.ExecuteAsync(this, _moduleInfoProvider.InfoModel.MetaChallengeId,
                    MetaChallengeType.Dice, OpenMetaChallengeSource.RoundStart, ViewContext);
            }

            // The controller may have been stopped while the challenge screen was open; returning
            // here avoids touching a widget that OnStop has already disposed.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            // The display is refreshed from the stored badge counter rather than from the round
            // model, and only if a counter exists for this challenge id.
            if (_featuredDocksBadgeDataRepository.TryGetCounter(ItemType.MetaChallengeDice,
                _moduleInfoProvider.InfoModel.MetaChallengeId, out var progress))
            {
                _widget.SetDiceCount(progress);
            }
        }
    }
}
