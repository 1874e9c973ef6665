/*
 * Opens an album screen, either the current user's or a friend's, as a child controller of a
 * calling controller. The public overloads choose the controller type, its parameters and a
 * callback that fills a child container scope. All of them lead into one private method. That
 * method refuses to open a second album, marks the album scene open, waits for an input-blocking
 * modal game state, creates the controller inside the scope and marks the scene closed afterwards.
 * The scope holds per-album registrations: a session, a data facade, analytics and an optional
 * layout module chosen by album id.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Communication;
using BB.Features.FeaturedSystem;
using BB.Features.GameStates;
using BB.Features.User.Models;
using BB.Features.Utils;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common
{
    internal class OpenAlbumCommand : IOpenAlbumCommand
    {
        private readonly IContainer _container;
        private readonly IGameStateManager _gameStateManager;
        private readonly ISceneHolder _sceneHolder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly GameSession _gameSession;

        public OpenAlbumCommand(IContainer container,
                                IGameStateManager gameStateManager,
                                ISceneHolder sceneHolder,
                                ICreateControllerCommand createControllerCommand,
                                IFeaturedSystemGameConfigs featuredSystemGameConfigs,
                                GameSession gameSession)
        {
            _container = container;
            _gameStateManager = gameStateManager;
            _sceneHolder = sceneHolder;
            _createControllerCommand = createControllerCommand;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _gameSession = gameSession;
        }

        /// <summary>
        /// Chooses the starting navigation state from the tutorial configs and then delegates to
        /// the state overload; callers that already know the state can call that overload directly.
        /// </summary>
        public Task ExecuteAsync(ControllerBase controller, AlbumId albumId, OpenAlbumSource source, IViewContext viewContext = null)
        {
            var navigationState = NavigationState.Main;
            var albumTutorialConfigs = _featuredSystemGameConfigs.AlbumTutorialConfigs;

            // Opens on the rules page when tutorial configs are available and at least one entry
            // for this album has its tutorial still unshown. For example, an entry whose album_id
            // equals this album and whose IsTutorialShown is false gives Rules, while no matching
            // entry, or only shown ones, keeps Main.
            if (albumTutorialConfigs.IsAvailable && albumTutorialConfigs.Configs.Any(c => c.Data.album_id == (int) albumId && !c.Data.IsTutorialShown))
            {
                navigationState = NavigationState.Rules;
            }

            return ExecuteAsync(controller, albumId, navigationState, source, viewContext);
        }

        /// <summary>
        /// Opens the current user's album; the scope callback binds the session to the signed-in
        /// user's name, which is read when the scope is being built.
        /// </summary>
        public Task ExecuteAsync(ControllerBase controller, AlbumId albumId, NavigationState state, OpenAlbumSource source, IViewContext viewContext = null)
        {
            return ExecuteInternalAsync<UserAlbumController, AlbumControllerParameters>(
                controller,
                albumId,
                new AlbumControllerParameters(state, source),
                viewContext,
                builder => UpdateUserScope(builder, (int) albumId, _gameSession.UserProfile.UserName)
            );
        }

        /// <summary>
        /// Opens a friend's album at the main page with no tutorial check, and the session is bound
        /// to the friend's name instead of the user's.
        /// </summary>
        public Task ExecuteAsync(ControllerBase controller, AlbumId albumId, UserModel userModel, OpenAlbumSource source, IViewContext viewContext = null)
        {
            return ExecuteInternalAsync<FriendAlbumController, FriendAlbumControllerParameters>(
                controller,
                albumId,
                new FriendAlbumControllerParameters(NavigationState.Main, source, userModel),
                viewContext,
                builder => UpdateFriendScope(builder, (int) albumId, userModel.Name)
            );
        }

        private async Task ExecuteInternalAsync<TController, TParameters>(
            ControllerBase controller,
            AlbumId albumId,
            TParameters parameters,
            IViewContext viewContext,
            System.Action<ContainerBuilder> updateModeScopeAction)
            where TController : ControllerWithResultBase
            where TParameters : AlbumControllerParameters
        {
            // Guards against opening a second album while one is already open; the call then
            // completes without doing anything.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Album))
            {
                return;
            }

            // The scope is disposed when this block exits, which is after the controller creation
            // call returns or throws.
            using (var container = _container.OpenScope("Album",
                builder =>
                {
                    // Mode-specific registrations come first, then the album's layout module, all
                    // in the same child builder.
                    updateModeScopeAction(builder);

                    UpdateLayoutScope(albumId, builder);
                }))
            {
                try
                {
                    // The opened flag is set before the first await, so a concurrent call that
                    // reaches the guard above sees it. The finally block clears it on every exit
                    // path, including cancellation and exceptions.
                    _sceneHolder.SetFeatureOpened(FeatureSceneType.Album);

                    var result = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.IgnoreExternalInput, controller.StopToken);

                    // A cancelled wait, for example when the calling controller's stop token
                    // fires, returns without creating the controller; the finally block still
                    // clears the opened flag.
                    if (result.IsCancelled)
                    {
                        return;
                    }

                    // Disposing the modal state result releases the input-blocking state once
                    // controller creation returns or throws.
                    using (result.Result)
                    {
                        await _createControllerCommand.CreateAndAddControllerAsync<TController, TParameters, Unit>(
                            controller, parameters, container: container,
                            viewContext: viewContext, overlaySettings: OverlaySettings.SpinnerWithFadeOverlay);
                    }
                }
                finally
                {
                    _sceneHolder.SetFeatureClosed(FeatureSceneType.Album);
                }
            }
        }

        private static void UpdateUserScope(ContainerBuilder builder, int albumId, string userName)
        {
            // Registers the session with the user's own name and the user data facade. The as-is
            // action modifier goes with user analytics, which is registered as the decorated type
            // with the event-stream decorator over it.
            builder.RegisterInstance(new AlbumSession(albumId, userName));
            builder.Register<IUserDataFacade, UserDataFacade>();

            builder.Register<IAlbumAnalyticsActionModifier, AsIsAlbumAnalyticsActionModifier>();
            builder.RegisterForDecorating<IUserAlbumAnalytics, UserAlbumAnalytics>();
            builder.RegisterDecorator<IUserAlbumAnalytics, UserEventStreamAlbumAnalyticsDecorator>();
        }

        private static void UpdateFriendScope(ContainerBuilder builder, int albumId, string friendName)
        {
            // Mirrors the user scope, but the session carries the friend's name and the friend
            // facade, modifier and analytics types are used.
            builder.RegisterInstance(new AlbumSession(albumId, friendName));
            builder.Register<IFriendDataFacade, FriendDataFacade>();

            builder.Register<IAlbumAnalyticsActionModifier, FriendAlbumAnalyticsActionModifier>();
            builder.RegisterForDecorating<IFriendAlbumAnalytics, FriendAlbumAnalytics>();
            builder.RegisterDecorator<IFriendAlbumAnalytics, FriendEventStreamAlbumAnalyticsDecorator>();
        }

        private static void UpdateLayoutScope(AlbumId albumId, ContainerBuilder builder)
        {
            // Only Holiday, BlitzysTale and Album4 have a layout module; for any other id the
            // module stays null and the null-conditional call registers nothing.
            ICompositionModule module = null;
            switch (albumId)
            {
                case AlbumId.Holiday:
                    module = new Composition.HolidayAlbumLayoutModule();
                    break;
                case AlbumId.BlitzysTale:
                    module = new Composition.BlitzysTaleLayoutModule();
                    break;
                case AlbumId.Album4:
                    module = new Composition.Album4LayoutModule();
                    break;
            }

            module?.Load(builder);
        }
    }
}
