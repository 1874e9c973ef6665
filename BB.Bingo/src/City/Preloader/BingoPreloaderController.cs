/*
 * Loads a bingo city before entering a room. On initialize it loads the city background scene into
 * the layout view's background sprite. On start it registers a back-navigation handler and shows a
 * loading screen. It then runs room selection and sound loading in parallel and maps the selection
 * outcome to exactly one preloader result. Cancelling through back navigation or
 * LoadingCancelledEvent expires the featured system, bubbles ExitCityEvent and completes as
 * cancelled. OnStop hides the loader and removes the navigation handler.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.City.Common;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Settings;
using BB.Bingo.Room.Common.Sounds;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Dto;
using BB.Logging;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Sprite;
using Monosyne.Utils;
using PackageAttributes;
using XLog;

namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderController : ControllerWithResultBase<BingoPreloaderResult>
    {
        /// <summary>
        /// Id of the texture node in the background scene whose texture becomes the background
        /// sprite sheet.
        /// </summary>
        private const string CityBackgroundId = "city_bg";
        /// <summary>
        /// Tag under which the cancel handler is registered on the navigation stack.
        /// </summary>
        private const string NavigationTag = "Preloader";

        private static readonly Logger Log = LogManager.Default.GetLogger("BingoPreloaderController", LogCategory.Bingo);

        private readonly CityConnectParameters _parameters;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBingoRoomSoundsPlayer _soundsPlayer;
        private readonly SceneFactory _sceneFactory;
        private readonly NavigationStack _navigationStack;
        private readonly ISelectRoomCommand _selectRoomCommand;
        private readonly CityModel _city;
        private readonly ICancallable _cancellationHandler;
        private readonly IFeaturedSystemExpirer _featuredSystemExpirer;
        private readonly IFeaturedSystemWorkflowManager _featuredSystemWorkflowManager;
        private readonly IBingoRoomSettings _bingoRoomSettings;
        private readonly ICreateControllerCommand _createControllerCommand;
        private ContainerNode _cityBackground;
        private ControllerBase _loaderController;

        public BingoPreloaderController(CityConnectParameters parameters,
            ICitiesRepository citiesRepository,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoRoomSoundsPlayer soundsPlayer,
            SceneFactory sceneFactory,
            NavigationStack navigationStack,
            ISelectRoomCommand selectRoomCommand,
            IFeaturedSystemExpirer featuredSystemExpirer,
            IFeaturedSystemWorkflowManager featuredSystemWorkflowManager,
            IBingoRoomSettings bingoRoomSettings,
            ICreateControllerCommand createControllerCommand)
        {
            _parameters = parameters;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _soundsPlayer = soundsPlayer;
            _sceneFactory = sceneFactory;
            _navigationStack = navigationStack;
            _selectRoomCommand = selectRoomCommand;
            _featuredSystemExpirer = featuredSystemExpirer;
            _featuredSystemWorkflowManager = featuredSystemWorkflowManager;

            // The city is looked up once, by the id from the connect settings. Its Id sets the
            // background path and sound set, and its Name becomes the loader text.
            _city = citiesRepository.Get(_parameters.CityConnectionSettings.CityId);
            // Back navigation reaches OnCanceled through this cancellable while it is registered.
            _cancellationHandler = new ActionCancellable(OnCanceled, NavigationTag);

            _bingoRoomSettings = bingoRoomSettings;
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            LoadCityBackground();
        }

        protected override void OnDispose()
        {
        }

        protected override async void OnStart()
        {
            _navigationStack.Register(_cancellationHandler);

            ShowCityLoader();

            var selectRoomTask = _selectRoomCommand.ExecuteAsync(
                _parameters.CityConnectionSettings,
                _featuredSystemExpirer,
                ViewContext,
                StopToken);
            // Task.WhenAll waits for both, so sounds load in parallel with room selection and
            // neither is used until both finish.
            await Task.WhenAll(selectRoomTask, _soundsPlayer.LoadSoundsAsync(_city.Id, StopToken));

            // If the controller stopped while waiting, the selection result is ignored and the
            // result is cancelled.
            if (IsControllerDead)
            {
                Complete(BingoPreloaderCancelledResult.Default);
                return;
            }

            // The task has already finished, so Result returns without blocking.
            var result = selectRoomTask.Result;
            Log.Info($"Room has been selected: {{{result}}})");
            CompleteWithResult(result);
        }

        protected override void OnStop()
        {
            HideCityLoader();
            _navigationStack.Unregister(_cancellationHandler);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case LoadingCancelledEvent _:
                    CancelLoading();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        /// <summary>
        /// Cancels the loading and reports the back action as consumed.
        /// </summary>
        private CancelResult OnCanceled()
        {
            CancelLoading();
            return CancelResult.Consumed;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. For example, a result with both
        /// NeedReconnect and AccessBlocked set gives a reconnect result, and its features are not
        /// forced.
        /// </summary>
        private void CompleteWithResult(SelectRoomResult selectRoomResult)
        {
            var data = selectRoomResult.Data;

            if (selectRoomResult.NeedReconnect)
            {
                Complete(new BingoPreloaderReconnectResult(data));
                return;
            }

            if (selectRoomResult.AccessBlocked)
            {
                // Each feature id listed in the response is added as a forced feature before the
                // blocked result is reported.
                data.features.ForEach(f => _featuredSystemWorkflowManager.AddForcedFeatureId(f.feature_id));
                Complete(new BingoPreloaderBlockedResult());
                return;
            }

            if (selectRoomResult.InvitationExpired)
            {
                // Code 460 goes into both the exception and the result code, which the city
                // controller passes to its error handler.
                Complete(new BingoPreloaderFaultResult(new BingoGameException(
                    460, "Invitation expired"), 460));
                return;
            }

            if (!selectRoomResult.IsSuccessful)
            {
                Complete(BingoPreloaderCancelledResult.Default);
                return;
            }

            // Checked again just before success, so a controller that is no longer alive does not
            // store settings or report a completed room.
            if (!IsControllerAlive)
            {
                Complete(BingoPreloaderCancelledResult.Default);
                return;
            }

            // The matching URL from the response is stored in the room settings before the room
            // data is handed on.
            _bingoRoomSettings.MatchingUrl = data.matchingUrl;

            Complete(new BingoPreloaderCompletedResult(data));
        }

        private void LoadCityBackground()
        {
            // The path is built from the city id; city 7 gives
            // "dynamic/bingo/city_7/background/background.object".
            var scene = $"dynamic/bingo/city_{_city.Id}/background/background.object";
            _cityBackground = _sceneFactory.CreateAndInitialize<ContainerNode>(scene);
            // Builds a sprite frame sheet from the texture of the node with CityBackgroundId. The
            // sheet and the scene are then both passed to AddOwnership on the background sprite.
            var spriteFrameSheet = SpriteFrameSheet.Create(_cityBackground.FindById<TextureNode>(CityBackgroundId).TextureRenderer.Texture);
            _bingoRoomLayoutView.BackgroundSpriteExt.AddOwnership(spriteFrameSheet);
            _bingoRoomLayoutView.BackgroundSpriteExt.AddOwnership(_cityBackground);
            _bingoRoomLayoutView.BackgroundSpriteExt.SpriteRenderer.SpriteFrameSheet = spriteFrameSheet;
        }

        private void ShowCityLoader()
        {
            var parameters = new CityLoaderParameters(_city.Name);
            // FTUE game mode gets the FTUE loading screen; every other mode gets the regular one.
            _loaderController = _parameters.GameMode.In(BingoGameMode.Ftue)
                ? _createControllerCommand.CreateAndAddController<FtueLoadingScreenController, CityLoaderParameters>(this, parameters, null, ViewContext, Canvas)
                : _createControllerCommand.CreateAndAddController<LoadingScreenController, CityLoaderParameters>(this, parameters, null, ViewContext, Canvas);
        }

        private void HideCityLoader()
        {
            // RemoveIfNotNull covers the case where OnStart never created a loader.
            this.RemoveIfNotNull(_loaderController, true);
        }

        /// <summary>
        /// The shared path for back navigation and LoadingCancelledEvent: expire the featured
        /// system, tell parents to exit the city, then complete as cancelled.
        /// </summary>
        private void CancelLoading()
        {
            _featuredSystemExpirer.Expire();
            DispatchBubblingEvent(ExitCityEvent.Default);
            Complete(BingoPreloaderCancelledResult.Default);
        }
    }
}
