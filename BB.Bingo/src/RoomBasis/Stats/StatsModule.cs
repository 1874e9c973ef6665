/*
 * Wires the stats feature into the IoC container. One info provider object serves as both
 * IStatsInfoProvider and IModuleCollector within the "Bingo" lifetime scope. The stats views
 * factory is resolved by priority under the "StatsView" key. The IStatsView content view is chosen
 * once, when Load runs, from the device layout. Mobile layouts get StatsViewMobile and all others
 * get StatsView.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Stats.Common;
using BB.Bingo.RoomBasis.Stats.StatsTable;
using BB.Bingo.RoomBasis.Stats.StatsTable.Views;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Stats
{
    internal class StatsModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public StatsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            builder
                .Register<IModuleControllerFactory,
                    ModuleControllerFactory<StatsModuleController, IStatsInfoProvider>>();
            builder.RegisterController<StatsModuleController>();

            builder.Register<IStatsDataConverter, StatsDataConverter>();
            builder.Register<IStatsViewPathResolver, StatsViewPathResolver>();

            builder.Register<IMergedCityTooltipView, MergedCityTooltipView>();
            // One StatsInfoProvider registration exposes both interfaces, so inside the scope
            // tagged "Bingo" they resolve to the same object.
            builder.Register<StatsInfoProvider>().As<IStatsInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The layout view argument comes from the registration named "BingoRoomLayout", not
            // from the default IBingoRoomLayoutView registration.
            builder.RegisterController<StatsTableController>().WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // StatsViewsFactory is registered at Default priority under the "StatsView" key.
            // StatsModuleController registers that same key and priority with the room priority
            // service in its OnInitialize.
            builder.RegisterWithResolveByPriority<IStatsViewsFactory, StatsViewPriority>("StatsView");
            builder.RegisterByPriority<IStatsViewsFactory, StatsViewsFactory, StatsViewPriority>("StatsView",
                StatsViewPriority.Default);

            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterContentView<IStatsView, StatsViewMobile>();
            }
            else
            {
                builder.RegisterContentView<IStatsView, StatsView>();
            }
        }
    }
}
