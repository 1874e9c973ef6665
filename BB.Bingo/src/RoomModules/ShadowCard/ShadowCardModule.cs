/*
 * Dependency registrations for the shadow card module. Load registers only a bootstrapper, which
 * is given LoadAtBootstrap as the module's composition source, plus the info provider; everything
 * else is registered when the bootstrapper applies LoadAtBootstrap. The round summary collection
 * and puzzle states get the reward items factory keyed "ShadowCardModule". That factory in turn
 * gets the fly reward view factory under the same key, whose validator list is extended with the
 * city collection validator.
 */
using System.Linq;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.ShadowCard.Cards;
using BB.Bingo.RoomModules.ShadowCard.Cards.Views;
using BB.Bingo.RoomModules.ShadowCard.Common;
using BB.Bingo.RoomModules.ShadowCard.RoundSummary;
using BB.Features.CollectionItems;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.ShadowCard
{
    internal class ShadowCardModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IShadowCardInfoProvider>>().WithParameter(
                new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // The info provider is also exposed as a module collector. A single instance per
            // "Bingo"-tagged scope means the config the module controller stores on it is shared
            // within that scope.
            builder.Register<IShadowCardInfoProvider, ShadowCardInfoProvider>().As<IModuleCollector>()
                   .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<ShadowCardModuleController,
                IShadowCardInfoProvider>>();
            builder.RegisterController<ShadowCardModuleController>();

            builder.Register<IShadowCardPathResolver, ShadowCardPathResolver>();

            // The card controller gets the layout view registered under the name
            // "BingoRoomLayout".
            builder.RegisterController<ShadowCardController>().WithResolveNamedParameter<IResolveRegistrationInfo>(
                    typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterContentView<IShadowCardAnimView, ShadowCardAnimView>();

            builder.Register<IRoundSummaryStatesSetFactory, CollectionRewardStateFactory>();
            builder.Register<CollectionRewardState>().WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(IRoundSummaryRewardItemsFactory), "ShadowCardModule");

            builder.Register<PuzzleRewardState>().WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(IRoundSummaryRewardItemsFactory), "ShadowCardModule");

            builder.Register<IRoundSummaryRewardItemsFactory, RoundSummaryRewardItemsFactory>()
                   .Keyed("ShadowCardModule")
                   .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(ICollectionFlyRewardViewFactory),
                                                                        "ShadowCardModule");

            builder.Register<ICollectionFlyRewardViewFactory, CollectionFlyRewardViewFactory>().Keyed(
                                "ShadowCardModule")
                   .WithParameter(new CustomParameter(typeof(ICollectionItemValidator[]), container =>
                   {
                       var list = container.Resolve<ICollectionItemValidator[]>().ToList();
                       list.Add(container.Resolve<BelongToCityCollectionItemValidator>());
                       return list.ToArray();
                   }));

            builder.Register<BelongToCityCollectionItemValidator>();

            builder.RegisterContentView<ICollectionRewardStateView, CollectionRewardStateView>();
            builder.RegisterContentView<ICollectionPuzzleRewardStateView, CollectionPuzzleRewardStateView>();

            builder.Register<IShadowCardAnimator, ShadowCardAnimator>();

            builder.Register<IShadowCardViewsFactory, ShadowCardViewsFactory>();
        }
    }
}
