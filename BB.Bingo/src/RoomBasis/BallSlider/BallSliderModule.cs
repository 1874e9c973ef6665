/*
 * Registers the ball slider feature with the container: a module controller factory that pairs
 * BallSliderModuleController with BallSliderInfoProvider, the controllers, the content views for
 * the slider and for each ball, and the slider's path resolver, views factory and data converter.
 */
using Ioc;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BallSlider.Common;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;
using BB.Features.Composition.Infra;

namespace BB.Bingo.RoomBasis.BallSlider
{
    /// <summary>
    /// Module registering for BallSlider module
    /// </summary>
    public class BallSliderModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BallSliderModuleController, BallSliderInfoProvider>>();
            builder.RegisterController<BallSliderModuleController>();

            // The info provider is exposed as itself, as IModuleInfoProvider and as
            // IModuleCollector, and one instance is shared per lifetime scope tagged "Bingo", so
            // collecting and reading see the same state.
            builder.Register<BallSliderInfoProvider>()
                .AsSelf()
                .As<IModuleInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The round bar controller receives the IBingoRoomLayoutView registered under the name
            // "BingoRoomLayout".
            builder.RegisterController<BallSliderRoundBarController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterContentView<IBallSliderView, BallSliderView>();
            builder.RegisterContentView<IBallView, BingoBallView>();

            builder.Register<IBallsSliderPathResolver, BallsSliderPathResolver>();
            builder.Register<IBallsSliderViewsFactory, BallsSliderViewsFactory>();
            builder.Register<IBallsSliderDataConverter, BallsSliderDataConverter>();
        }
    }
}
