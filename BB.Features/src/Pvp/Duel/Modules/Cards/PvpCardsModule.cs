/*
 * Registers the cards module in the container in two stages. LoadInternal adds the per-duel parts:
 * the keyed controller factory, the event aggregator, the card components, the view holders and
 * two named squares-animation components. LoadAtBootstrapInternal adds the converter, config
 * processor, controllers, factories, bad-daub processor, card updaters and views. Some later
 * registrations pick one of the two animation components by its name.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpCardsModule : PvpModuleBase<PvpCardsModuleController, PvpCardsModuleCollector, IPvpCardsModuleInfoProvider>
    {
        public override string ModuleId => nameof(PvpCardsModule);

        protected override void LoadInternal(ContainerBuilder builder)
        {
            // The factory is keyed by ModuleId, which is the class name, so lookups must use that
            // same string.
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpCardsModuleController>>().Keyed(ModuleId);

            // One instance per lifetime scope, so all card parts resolved in the same scope share
            // these event sources.
            builder.Register<PvpCardsEventAggregator>().InstancePerLifetimeScope();

            // Each card component is exposed under its own interface and as an IPvpDuelComponent.
            // Both resolve to the same instance within a scope.
            builder.Register<PvpUserCardComponent>().As<IPvpUserCardComponent>().As<IPvpDuelComponent>().InstancePerLifetimeScope();
            builder.Register<PvpOpponentCardComponent>().As<IPvpOpponentCardComponent>().As<IPvpDuelComponent>().InstancePerLifetimeScope();

            builder.Register<IPvpDuelViewHolder<IPvpBingoButtonView>, PvpDuelViewHolder<IPvpBingoButtonView>>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelViewHolder<IPvpUserCardView>, PvpDuelViewHolder<IPvpUserCardView>>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelViewHolder<IPvpOpponentCardView>, PvpDuelViewHolder<IPvpOpponentCardView>>().InstancePerLifetimeScope();

            // The same component type is registered twice under different names, each with its own
            // container string. Everything below that needs a user or opponent animation component
            // selects it by these names.
            RegisterDuelComponent<PvpSquaresAnimationsComponent>(builder, "UserSquaresAnimations").WithParameter(new TypedParameter(typeof(string), "player_card_cont"));
            RegisterDuelComponent<PvpSquaresAnimationsComponent>(builder, "OpponentSquaresAnimations").WithParameter(new TypedParameter(typeof(string), "opponent_card_cont"));
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            builder.Register<IPvpCardConverter, PvpCardConverter>();

            builder.Register<IPvpModuleConfigProcessor, PvpCardsModuleConfigProcessor>();

            builder.RegisterController<PvpCardsCommunicatorController>();
            builder.RegisterController<PvpUserCardController>();
            builder.RegisterController<PvpOpponentCardController>();
            builder.RegisterController<PvpBingoButtonController>();
            builder.RegisterController<PvpUserCardAnimationsController>();
            builder.RegisterController<PvpOpponentCardAnimationsController>();
            // This controller is bound only to the user card's animation component.
            builder.RegisterController<PvpSquaresAnimationsController>().WithResolveNamedParameter(typeof(IPvpSquaresAnimationsComponent), "UserSquaresAnimations");

            builder.Register<IPvpCardViewsFactory, PvpCardViewsFactory>();
            builder.Register<IPvpCardControllerFactory, PvpCardControllerFactory>();
            builder.Register<IPvpSquareComponentsFactory, PvpSquareComponentsFactory>();
            builder.Register<IPvpModifierViewsFactory, PvpModifierViewsFactory>();

            builder.RegisterForDecorating<IPvpBadDaubProcessor, PvpBadDaubProcessor>();

            // Several updaters share the user-card interface. Of these, only the default daub
            // updater is given the user animation component.
            builder.Register<IPvpUserCardUpdater, PvpUserFreeSpaceCardUpdater>();
            builder.Register<IPvpUserCardUpdater, PvpUserDefaultDaubCardUpdater>().WithResolveNamedParameter(typeof(IPvpSquaresAnimationsComponent), "UserSquaresAnimations");
            builder.Register<IPvpUserCardUpdater, PvpUserMoleCardUpdater>();

            // Opponent updaters mirror the user ones. Their default daub updater takes the
            // opponent animation component instead.
            builder.Register<IPvpOpponentCardUpdater, PvpOpponentMoleCardUpdater>();
            builder.Register<IPvpOpponentCardUpdater, PvpOpponentFreeSpaceCardUpdater>();
            builder.Register<IPvpOpponentCardUpdater, PvpOpponentDefaultDaubCardUpdater>().WithResolveNamedParameter(typeof(IPvpSquaresAnimationsComponent), "OpponentSquaresAnimations");

            // Views and animations are marked ExternallyOwned, which leaves their disposal to the
            // code that obtains them rather than to the container.
            builder.Register<IPvpOnCardAnimation, PvpOnCardAnimation>().ExternallyOwned();
            builder.Register<IPvpOnSquareAnimation, PvpOnSquareAnimation>().ExternallyOwned();
            builder.Register<IPvpBingoButtonView, PvpBingoButtonView>().ExternallyOwned();
            builder.Register<IPvpUserCardView, PvpUserCardView>().ExternallyOwned();
            builder.Register<IPvpOpponentCardView, PvpOpponentCardView>().ExternallyOwned();
            builder.Register<IPvpUserBlockedView, PvpUserBlockedView>().ExternallyOwned();
            builder.Register<IPvpModifierView, PvpModifierView>().ExternallyOwned();
        }
    }
}
