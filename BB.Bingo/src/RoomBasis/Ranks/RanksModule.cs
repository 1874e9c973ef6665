using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Ranks.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Communication.Api;
using BB.Bingo.RoomBasis.Ranks.Common.Communication.Services;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Views;
using BB.Bingo.RoomBasis.Ranks.RoundSummary;
using BB.Bingo.RoomBasis.Ranks.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Common.Extentions;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Ranks
{
    /// <summary>
    /// Wires the room's ranks: info provider, converter, API and service, the leader board with its
    /// rank lists and top items, the ranks round summary state, and the phone or desktop variants.
    /// </summary>
    internal class RanksModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public RanksModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<RanksModuleController, IRanksInfoProvider>>();
            builder.RegisterController<RanksModuleController>();

            // One provider per "Bingo" scope serves both as the ranks info source and as a module
            // collector.
            builder.Register<RanksInfoProvider>()
                .As<IRanksInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IRanksDataConverter, RanksDataConverter>();
            builder.Register<IRanksPathResolver, RanksPathResolver>();
            builder.Register<IRanksApi, RanksApi>();
            builder.Register<IRanksCommunicationService, RanksCommunicationService>();
            builder.Register<IRankItemDependenciesProvider, RankItemDependenciesProvider>();
            // One item view provider per "Bingo" scope: the tabs controller fills its pool on starting, and the
            // collapsed and expanded list controllers take their item views from it.
            builder.Register<IRankItemViewProvider, RankItemViewProvider>().InstancePerMatchingLifetimeScope("Bingo");
            // The pool's views are built on the Loading thread environment, as the room's other view factories build theirs.
            builder.Register<IRankItemViewsPool, RankItemViewsPool>()
                .WithCoreThreadEnvironment(Environment.Threads.Loading);
            builder.Register<ITopLayoutPresenter, TopLayoutPresenter>();
            builder.Register<ITopLayoutRemovableItemsStrategy, TopLayoutRemovableItemsStrategy>();

            builder.RegisterController<RankLeaderBoardController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<RankCollapsedController>();
            builder.RegisterController<RankExpandedController>();

            // The badge and rank item views are loaded by their paths (RankItemViewFactoryBase), so
            // they have no scene resource of their own to register.
            builder.Register<IAchievementBadgeView, AchievementBadgeView>().ExternallyOwned();
            builder.RegisterContentView<IRankCollapsedView, RankCollapsedView>();
            builder.RegisterContentView<IRankExpandedView, RankExpandedView>();
            builder.Register<IRankItemView, RankItemView>().ExternallyOwned();
            builder.RegisterContentView<IRankTopItemMobileView, RankTopItemMobileView>();
            builder.RegisterContentView<IRankListPopupMobile, RankListPopupMobile>();
            builder.RegisterContentView<IBingoRanksStateView, BingoRanksStateView>();

            builder.Register<IRoundSummaryStatesSetFactory, BingoRankStateFactory>();

            // The layout is chosen once when the module loads; switching layout needs a reload.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.Register<IRankViewFactory, RankViewFactoryMobile>();
                builder.Register<IRankItemViewFactory, RankItemViewFactoryMobile>();
                builder.Register<ITopRankPanelSortingStrategy, SortingStrategyMobile>();
                builder.Register<IWinnerStrategy, WinnerStrategyMobile>();
                // The room's badges take their place in the rank board's top layout; the Thanksgiving modes widget asks
                // for the over-room placement by its name (ThanksgivingModule).
                builder.Register<ITopRankAddingItemStrategy, TopRankAddingItemStrategy>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<ITopRankAddingItemStrategy, OverRoomTopRankAddingItemStrategy>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout")
                    .Keyed("OverRoomTopRankAddingItemStrategy");
                // The leader board creates its tabs controller as RankTabsControllerBase.
                builder.RegisterController<RankTabsMobileController>().As<RankTabsControllerBase>();
            }
            else
            {
                builder.Register<IRankViewFactory, RankViewFactoryNotMobile>();
                builder.Register<IRankItemViewFactory, RankItemViewFactoryNotMobile>();
                builder.Register<ITopRankPanelSortingStrategy, SortingStrategyNotMobile>();
                builder.Register<IWinnerStrategy, WinnerStrategyNotMobile>();
                builder.Register<ITopRankAddingItemStrategy, TopRankAddingItemStrategy>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterController<RankTabsController>().As<RankTabsControllerBase>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            }
        }
    }
}
