/*
 * Registers the Gacha room module with the IoC container in two stages and provides the controller
 * that shows a pre-round badge between rounds. Load registers the module's info provider for the
 * "Bingo" lifetime scope and a bootstrapper that is handed LoadAtBootstrap as a module source, so
 * the views, path resolvers, mini-game, round-summary types and controllers are registered through
 * that bootstrapper rather than directly in Load. The device layout, read while registering, fixes
 * which badge controller and badge view types are used. The module controller loads the module's
 * assets, creates the badge controller when the room basis is activated or a round summary
 * completes, and removes it when a user round starts or the controller is disposed.
 */
using BB.Bingo.Common;
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.MiniGame;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views;
using BB.Bingo.RoomModules.Gacha.RoundSummary;
using BB.Bingo.RoomModules.Gacha.RoundSummary.Views;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Gacha
{
    internal class GachaModule : ICompositionModule
    {
        /// <summary>
        /// Read only in LoadAtBootstrap, to choose between the mobile and non-mobile registrations.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public GachaModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(Ioc.ContainerBuilder builder)
        {
            // ModuleSource wraps LoadAtBootstrap and is passed as the ICompositionModule
            // parameter, so the bootstrapper receives the second registration stage instead of
            // Load running it.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IGachaInfoProvider>>()
                .WithParameter(new Ioc.TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // A single GachaInfoProvider per "Bingo" lifetime scope serves all three interfaces,
            // so the collector, the Gacha provider and the generic info provider resolve to the
            // same instance inside that scope.
            builder.Register<GachaInfoProvider>().As<IModuleCollector>().As<IGachaInfoProvider>().As<IModuleInfoProvider>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            //Views
            builder.Register<IGachaMiniGameView, GachaMiniGameView>().ExternallyOwned();
            // Like the mini-game view above it, each view here is ExternallyOwned, so the
            // container does not dispose it and the code that resolves it owns its disposal.
            builder.Register<ILifeAnimationView, LifeAnimationView>().ExternallyOwned();
            builder.Register<IGachaPromoTimerView, GachaPromoTimerView>().ExternallyOwned();
            builder.Register<IGachaRewardSummaryView, GachaRewardSummaryView>().ExternallyOwned();
            builder.Register<IGachaRewardAmountView, GachaRewardAmountView>().ExternallyOwned();
            builder.Register<IGachaMultiplierView, GachaMultiplierView>().ExternallyOwned();

            //Modules 
            builder.Register<IGachaMiniGameViewsFactory, GachaMiniGameViewsFactory>();
            // One resolver per "Bingo" scope answers sound path lookups and also serves as the
            // IGachaPathResolver that the module controller uses as its bundles container.
            builder.Register<GachaPathResolver>()
                .As<IModSoundPathResolver>().As<IGachaPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            // The shared resolver receives a modifier-to-string map built by MapModifiersList from
            // BingoModifiers.Gacha, and one instance per "Bingo" scope handles idle, pick and
            // summary path lookups.
            builder.Register<CommonModPathResolver<IGachaInfoProvider>>().WithParameter(new Ioc.TypedParameter(typeof(IReadOnlyDictionary<Room.Common.Mods.BingoModifiers, string>),
                    CommonModPathResolver<IGachaInfoProvider>.MapModifiersList(Room.Common.Mods.BingoModifiers.Gacha)))
                .As<IModIdlePathResolver>().As<IModPickPathResolver>().As<IModSummaryPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<GachaMiniGame>().ExternallyOwned();
            builder.Register<IRoundMiniGameFactory, GachaMinigameFactory>();
            builder.Register<IRoundSummaryStatesSetFactory, GachaStateFactory>();
            builder.Register<IGachaMixerItemsInitializer, GachaMixerItemsInitializer>();

            builder.Register<IGachaRoundSummaryAnimator, GachaRoundSummaryAnimator>();
            builder.Register<IGachaRoundSummaryAnimationFactory, GachaRoundSummaryAnimationFactory>();
            builder.Register<IGachaViewsFactory, GachaViewsFactory>();

            // The layout is checked once while registering, so for this container the module
            // controller, badge controller and badge view types stay fixed; mobile uses
            // GachaBadgeViewMobile under IGachaBadgeViewMobile, and other layouts use
            // GachaBadgeViewNotMobile under IGachaBadgeView.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<GachaModuleController<GachaPreRoundBadgeControllerMobile>, IGachaInfoProvider>>();
                builder.RegisterController<GachaModuleController<GachaPreRoundBadgeControllerMobile>>();
                // The badge controller's IBingoRoomLayoutView is taken from the registration named
                // "BingoRoomLayout", not resolved by type alone; the non-mobile branch does the
                // same.
                builder.RegisterController<GachaPreRoundBadgeControllerMobile>().WithResolveNamedParameter(
                    typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IGachaBadgeViewMobile, GachaBadgeViewMobile>().ExternallyOwned();
            }
            else
            {
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<GachaModuleController<GachaPreRoundBadgeControllerNotMobile>, IGachaInfoProvider>>();
                builder.RegisterController<GachaModuleController<GachaPreRoundBadgeControllerNotMobile>>();
                builder.RegisterController<GachaPreRoundBadgeControllerNotMobile>().WithResolveNamedParameter(
                    typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IGachaBadgeView, GachaBadgeViewNotMobile>().ExternallyOwned();
            }

            builder.Register<GachaState>();
        }
    }

    /// <summary>
    /// Generic over the badge controller type, so the same class serves both layouts and creates
    /// whichever badge controller LoadAtBootstrap selected.
    /// </summary>
    internal class GachaModuleController<TPreRoundBadgeController> : ModuleControllerBase
         where TPreRoundBadgeController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;
        /// <summary>
        /// Null whenever no badge controller is attached; IsPreRoundBadgeActive is derived from it.
        /// </summary>
        private ControllerBase _preRoundBadge;

        public GachaModuleController(BingoEventAggregator eventAggregator,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IGachaInfoProvider gachaInfoProvider,
            IGachaPathResolver gachaPathResolver,
            ICreateControllerCommand createControllerCommand)
        {
            _bingoEventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            // The loader is scoped to this module's Id and takes its bundles from the path
            // resolver; it is built here but only loads in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(gachaInfoProvider.Id)
                    .WithBundlesContainer(gachaPathResolver)
                    .Build();
        }

        public override bool HasFastInitialization => true;
        private bool IsPreRoundBadgeActive => _preRoundBadge != null;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If cancellation was requested during the base load, asset loading is skipped and the
            // method returns without throwing.
            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Both subscriptions are added here and removed in OnStop, so the badge reacts to
            // rounds only between start and stop.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnRoundStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundCompleted);
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnRoundStarted);
        }

        protected override void OnDispose()
        {
            // Only removes a badge that exists, leaving the field null afterwards.
            if (IsPreRoundBadgeActive)
                DeactivateBadgeController();
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                // Room basis activation creates the badge without checking for an existing one,
                // and returning true marks the event handled so the base handler does not receive
                // it.
                ActivateBadgeController();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OnRoundStarted()
        {
            // Safe when no badge exists, because RemoveIfNotNull ignores a null controller.
            DeactivateBadgeController();
        }

        private void OnRoundCompleted()
        {
            // The guard keeps a second badge controller from being created when one is already
            // attached.
            if (!IsPreRoundBadgeActive)
                ActivateBadgeController();
        }

        private void ActivateBadgeController()
        {
            // Passing this makes the new badge controller a child of the module controller.
            _preRoundBadge = _createControllerCommand.CreateAndAddController<TPreRoundBadgeController>(this);
        }

        private void DeactivateBadgeController()
        {
            RemoveIfNotNull(_preRoundBadge);
            // Clearing the field makes IsPreRoundBadgeActive false, so the next completed summary
            // creates a new badge.
            _preRoundBadge = null;
        }

        private void RemoveIfNotNull(ControllerBase controller)
        {
            if (controller == null)
                return;

            RemoveController(controller, true);
        }
    }
}
