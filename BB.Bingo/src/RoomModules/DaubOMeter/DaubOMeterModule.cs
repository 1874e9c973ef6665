/*
 * Wires the DaubOMeter feature into the container. Load registers the bootstrapper, data converter
 * and info provider at once. LoadAtBootstrap, passed to the bootstrapper as a module source,
 * registers the animators, views, factories and round summary state later. At that point it reads
 * the device info to choose mobile or desktop bar controllers.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Bingo.RoomModules.DaubOMeter.RoundSummary;
using BB.Bingo.RoomModules.DaubOMeter.RoundSummary.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DaubOMeter
{
    /// <summary>
    /// Registers the DaubOMeter feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class DaubOMeterModule : ICompositionModule
    {
        /// <summary>
        /// Read only inside LoadAtBootstrap, which is why that method is an instance method here.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public DaubOMeterModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // Nothing in LoadAtBootstrap runs during Load; the bootstrapper receives it as its
            // ICompositionModule parameter.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDaubOMeterInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IDaubOMeterDataConverter, DaubOMeterDataConverter>();
            // One scoped provider serves both IDaubOMeterInfoProvider and IModuleCollector.
            builder.Register<IDaubOMeterInfoProvider, DaubOMeterInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IDaubOMeterAnimator, DaubOMeterAnimator>();
            // One path resolver per Bingo scope, shared by the views factory and every other
            // consumer in that scope.
            builder.Register<DaubOMeterPathResolver>().As<IDaubOMeterPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IDaubOMeterViewsFactory, DaubOMeterViewsFactory>();
            // The rewards table factory takes Func parameters for the table and item views; the
            // registrations below supply those types.
            builder.Register<IDaubOMeterRewardsTableViewFactory, DaubOMeterRewardsTableViewFactory>();
            // The item view is the animation-view adapter, which matches the factory's Func from
            // an animation view to an item view.
            builder.Register<IDaubOMeterRewardsTableItemView, DaubOMeterRewardAnimationViewAdapter>().ExternallyOwned();
            builder.Register<IDaubOMeterRewardView, DaubOMeterRewardView>().ExternallyOwned();
            builder.Register<IDaubOMeterRewardsTableView, DaubOMeterRewardsTableView>().ExternallyOwned();
            builder.Register<IDaubOMeterRoundSummaryRewardsAnimator, DaubOMeterRoundSummaryRewardsAnimator>();
            builder.Register<DaubOMeterState>();
            builder.Register<IRoundSummaryStatesSetFactory, DaubOMeterStateFactory>();
            builder.Register<IDaubOMeterWrapperView, DaubOMeterWrapperView>().ExternallyOwned();
            builder.Register<IDaubOMeterProgressRoundView, DaubOMeterProgressRoundView>().ExternallyOwned();
            builder.Register<IDaubOMeterRewardAnimationView, DaubOMeterRewardAnimationView>().ExternallyOwned();

            // Mobile and desktop layouts each get their own controllers and views.
            if (_deviceInfo.IsMobileLayout())
            {
                // The module controller and its factory take the mobile bar controller as a type
                // argument, so the layout is fixed once at bootstrap.
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<DaubOMeterModuleController<DaubOMeterBarControllerMobile>, IDaubOMeterInfoProvider>>();
                builder.RegisterController<DaubOMeterModuleController<DaubOMeterBarControllerMobile>>();
                builder.RegisterController<DaubOMeterBarControllerMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
            else
            {
                builder.Register<IModuleControllerFactory, ModuleControllerFactory<DaubOMeterModuleController<DaubOMeterBarControllerNotMobile>, IDaubOMeterInfoProvider>>();
                builder.RegisterController<DaubOMeterModuleController<DaubOMeterBarControllerNotMobile>>();
                builder.RegisterController<DaubOMeterBarControllerNotMobile>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
        }
    }
}
