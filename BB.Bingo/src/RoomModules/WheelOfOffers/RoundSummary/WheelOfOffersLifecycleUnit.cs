/*
 * Runs the Wheel of Offers step inside the end-of-round flow as a three-phase lifecycle unit.
 * OnStartAsync decides whether the step applies: it needs an active model, a valid wheel result
 * and a RoundSummaryContext in the shared repository. If so, it shows a fade overlay, hides the
 * room layout and lowers the room music. OnPlayAsync dispatches the summed Woo reward and shows
 * the wheel, keeping its result. OnFinishAsync undoes the start phase's overlay, layout and music
 * changes, then processes that result. The _isWooModelActive flag set at start gates the later
 * phases, so they do nothing when start bailed out.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Features.Rewards;
using BB.Features.WheelOfOffers.Infra;
using BB.Flows.Units;
using BB.Features.WheelOfOffers.Models;
using JetBrains.Annotations;
using XLog;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3.Widgets;
using AnimateProgressBarValueAction = BB.MonosyneExt.Actions.AnimateProgressBarValueAction;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary
{
    internal class WheelOfOffersLifecycleUnit : LifecycleUnitBase, IWheelOfOffersLifecycleUnit
    {
        [NotNull] private readonly ControllerBase _controller;
        [NotNull] private readonly IViewContext _viewContext;
        [NotNull] private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        [NotNull] private readonly IBingoDataObservableRepository _dataObservableRepository;
        [NotNull] private readonly IOverlayFactory _overlayFactory;
        [NotNull] private readonly IRewardsDispatcher _rewardsDispatcher;
        [NotNull] private readonly IWheelOfOffersDataProvider _dataProvider;
        [NotNull] private readonly IWheelOfOffersDisplayWheelAndPopupCommand _displayCommand;
        [NotNull] private readonly IWheelOfOffersProcessResultCommand _processResultCommand;
        [NotNull] private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

        private bool _isWooModelActive;
        private RoundSummaryContext _roundSummaryContext;
        /// <summary>
        /// Disposing this handle removes the overlay shown in OnStartAsync.
        /// </summary>
        private IDisposable _overlayDisposeSource;
        private WheelOfOfferResultParams _wheelResult;
        private static readonly Logger Log = LogManager.Default.GetLogger("WheelOfOffersLifecycleUnit", Logging.LogCategory.Bingo);
        /// <summary>
        /// Handle returned by the music fade begun in OnStartAsync. It is disposed in
        /// OnFinishAsync.
        /// </summary>
        private IDisposable _fadeSoundDisposeSource;

        public WheelOfOffersLifecycleUnit(
            ControllerBase controller,

            IViewContext viewContext,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoDataObservableRepository dataObservableRepository,
            IOverlayFactory overlayFactory,
            IRewardsDispatcher rewardsDispatcher,
            IWheelOfOffersDataProvider dataProvider,
            IWheelOfOffersDisplayWheelAndPopupCommand displayCommand,
            IWheelOfOffersProcessResultCommand processResultCommand,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
        {
            _controller = controller;
            _viewContext = viewContext;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _dataObservableRepository = dataObservableRepository;
            _overlayFactory = overlayFactory;
            _rewardsDispatcher = rewardsDispatcher;
            _dataProvider = dataProvider;
            _displayCommand = displayCommand;
            _processResultCommand = processResultCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
        }

        protected override Task OnStartAsync(CancellationToken token)
        {
            WheelOfOffersModel wheelOfOffers = _dataProvider.WheelOfOffers;

            // All three conditions must hold. The null check comes before IsValid, so a missing
            // result short-circuits instead of being dereferenced.
            _isWooModelActive = wheelOfOffers.IsActive && wheelOfOffers.WheelResult != null && wheelOfOffers.WheelResult.IsValid;

            if(!_isWooModelActive)
            {
                return Task.CompletedTask;
            }

            // The context is shared under the key "RoundSummaryContext". Without it, neither the
            // reward nor the city id can be read, so the unit switches itself off for the later
            // phases.
            if(!_dataObservableRepository.TryGetValue("RoundSummaryContext", out _roundSummaryContext))
            {
                Log.Error("Woo can't be processed because RoundSummaryContext wasn't received.");

                _isWooModelActive = false;
                return Task.CompletedTask;
            }

            _overlayDisposeSource = _overlayFactory.Show(
                context: _viewContext,
                settings: OverlaySettings.FadeOverlay(1));

            _bingoRoomLayoutView.Hide();
            var framePulse = _bingoRoomLayoutView.Content.GetFramePulse();
            // The room music fades from volume 1 down to 0.25, paced by the layout content's frame
            // pulse.
            _fadeSoundDisposeSource = FadeCityMusicModal(framePulse, 1, .25f);

            return Task.CompletedTask;
        }

        protected override async Task OnPlayAsync(CancellationToken token)
        {
            if(!_isWooModelActive)
            {
                return;
            }

            // The Woo reward is dispatched before the wheel is displayed.
            DispatchReward(RewardType.Woo, _roundSummaryContext);

            // The result is kept for OnFinishAsync. It may be the WheelOfOfferResultParams.None
            // sentinel.
            _wheelResult = await _displayCommand.ExecuteAsync(_controller, _roundSummaryContext.CityInfo.Id, _viewContext);
        }

        protected override async Task OnFinishAsync(CancellationToken token)
        {
            if(!_isWooModelActive)
            {
                return;
            }

            // The changes from OnStartAsync are released here: music fade, then layout, then
            // overlay.
            _fadeSoundDisposeSource.Dispose();
            _bingoRoomLayoutView.Show();
            _overlayDisposeSource.Dispose();

            // The result is processed only after the room layout is visible again and the overlay
            // is gone.
            await TryProcessResultAsync();
        }

        private void DispatchReward(RewardType rewardType, RoundSummaryContext context)
        {
            // Sums every Woo entry extracted from the context. For example, entries of 5 and 10
            // dispatch 15. With no entries, Sum yields 0 and 0 is dispatched.
            var amount = context.ExtractRewardFromDispatch(rewardType).Sum(x => x.Amount);

            _rewardsDispatcher.Dispatch(rewardType, amount);
        }

        private Task TryProcessResultAsync()
        {
            // None is a shared sentinel instance, so reference equality detects it. It means the
            // wheel produced nothing to process.
            if(ReferenceEquals(_wheelResult, WheelOfOfferResultParams.None))
            {
                return Task.CompletedTask;
            }

            return _processResultCommand.ExecuteAsync(_controller, _wheelResult, _viewContext);
        }

        private IDisposable FadeCityMusicModal(
          IFramePulse framePulse,
          float startVolume,
          float endVolume)
        {
          return _bingoRoomSoundsPlayer.FadeRoomBackMusicModal(startVolume, endVolume, 500, framePulse);
        }
    }
}
