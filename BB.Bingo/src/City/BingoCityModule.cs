/*
 * Registers the bingo city's controllers, views, room-selection command, error handler and a
 * decorated messaging service with the container. The city, preloader and regular loading-screen
 * controllers resolve their layout view through the "BingoRoomLayout" key. That key maps to a
 * delegate that builds the view through IUiFactory. The mobile or non-mobile view implementation
 * is picked once, when Load runs, from the device info passed to the constructor.
 */
using BB.Assets;
using BB.Bingo.City.Common;
using BB.Bingo.City.ErrorHandler;
using BB.Bingo.City.Preloader;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Device;
using BB.Features.Composition.Infra;
using BB.Messaging;
using Ioc;

namespace BB.Bingo.City
{
    internal class BingoCityModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public BingoCityModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder container)
        {
            // The named parameter makes this controller receive the keyed layout view from
            // RegisterBingoRoomLayoutViewDelegate.
            container
                .RegisterController<BingoCityController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // Common
            container.Register<ISelectRoomCommand, SelectRoomCommand>();

            // Preloader
            container
                .RegisterController<BingoPreloaderController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            container.RegisterContentView<ICancelButtonView, CancelButtonView>();
            container
                .RegisterController<LoadingScreenController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            container.RegisterController<FtueLoadingScreenController>();

            // The decorator wraps the service registered under the "IMessagingService" key, with
            // one instance per matching "Bingo" lifetime scope.
            container
                .RegisterForDecorating(c => c.ResolveKeyed<IMessagingService>("IMessagingService"))
                .InstancePerMatchingLifetimeScope("Bingo");

            container.Register<IBingoErrorHandler, BingoErrorHandler>();

            RegisterBingoRoomLayoutViewDelegate(container);
        }

        private void RegisterBingoRoomLayoutViewDelegate(ContainerBuilder builder)
        {
            // The device layout decides which concrete view IUiFactory builds for
            // IBingoRoomLayoutView.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterContentView<IBingoRoomLayoutView, BingoRoomLayoutViewMobile>();
            }
            else
            {
                builder.RegisterContentView<IBingoRoomLayoutView, BingoRoomLayoutViewNotMobile>();
            }

            // One view per lifetime scope, so controllers resolved within one scope share it.
            // Because it is externally owned, disposal falls to BingoCityController.OnDispose.
            builder
                .RegisterDelegate(container => container.Resolve<IUiFactory>().Create<IBingoRoomLayoutView>(true))
                .Keyed("BingoRoomLayout")
                .InstancePerLifetimeScope()
                .ExternallyOwned();
        }
    }
}
