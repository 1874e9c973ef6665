/*
 * Registers the Hearts-or-Spades room module with the container in two stages. Load adds a module
 * bootstrapper, the info provider and a promo provider, and hands the bootstrapper LoadAtBootstrap
 * wrapped in a ModuleSource. That second method registers the controllers, the mini-game, the
 * views, the path resolvers and the round-summary pieces, at a time chosen by the bootstrapper.
 * Registrations scoped to the "Bingo" lifetime scope give one shared instance within that scope
 * for every interface they are exposed as.
 */
using System; using System.Collections.Generic; using System.Threading.Tasks; using System.Text; using Monosyne.Content; using Monosyne.Scene.V3; using BB.Features.Composition.Infra; using BB.Features.CityEvents.Models; using BB.Bingo.Common.Composition; using BB.Bingo.Common.Extentions; using BB.Bingo.Room.Modules.Common; using BB.Bingo.Room.Common.Events; using BB.Bingo.Room.Common.Layout; using BB.Bingo.Room.Common.Promo; using BB.Bingo.RoomModules.HeartsOrSpades.Common; using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame; using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Factories; using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views; using BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge; using BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar; using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary; using BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary.Views; using BB.Bingo.RoomModules.HeartsOrSpades.Views; using BB.Bingo.RoomBasis.RoundMiniGames.Common; using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States; using BB.Bingo.RoomModules.HeartsOrSpades; using BB.Bingo.Room.Common.Mods; using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Common.Interfaces;
using BB.Commands;
using BB.Bingo.Common.Commands;
using Ioc;

namespace BB.Bingo.RoomModules.HeartsOrSpades
{
    internal class HosModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // The bootstrapper gets LoadAtBootstrap as its ICompositionModule parameter, which is
            // how the module's remaining registrations are deferred until the bootstrapper runs
            // them.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHosInfoProvider>>().
                WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One HosInfoProvider per "Bingo" scope backs all three interfaces, so resolving any
            // of them in the same scope returns the same object.
            builder.Register<HosInfoProvider>().
                As<IHosInfoProvider>().
                As<IModuleCollector>().
                As<IModuleInfoProvider>().
                InstancePerMatchingLifetimeScope("Bingo");

            // Links the DaubToCollectHosChest room event to the promo type of the same name.
            builder.RegisterBasicPromoProvider(RoomEventTypes.DaubToCollectHosChest, PromoType.DaubToCollectHosChest);
        }

        /// <summary>
        /// Second-stage registrations, run through the ModuleSource given to the bootstrapper in
        /// Load rather than directly by the container.
        /// </summary>
        private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HosModuleController, IHosInfoProvider>>();
            builder.RegisterController<HosModuleController>();

            // Externally owned, so the container does not dispose the mini-game; disposing it is
            // left to the code that resolves it.
            builder.Register<HosMiniGame>().ExternallyOwned();
            builder.Register<IRoundMiniGameFactory, HosMinigameFactory>();

            // The views factory is tied to the loading thread environment.
            builder.Register<IHosViewsFactory, HosViewsFactory>().
                WithCoreThreadEnvironment(Environment.Threads.Loading);
            builder.Register<IHosAnimator, HosAnimator>();
            builder.Register<IHosPickManagerFactory, HosPickManagerFactory>();

            // A single HosPathResolver per "Bingo" scope answers idle, pick, sound and summary
            // path lookups as well as IHosPathResolver, which the module controller also uses as
            // its bundle container.
            builder.Register<HosPathResolver>().
                As<IModIdlePathResolver>().
                As<IModPickPathResolver>().
                As<IModSoundPathResolver>().
                As<IModSummaryPathResolver>().
                As<IHosPathResolver>().
                InstancePerMatchingLifetimeScope("Bingo");

            // Fly-animation paths come from the shared generic resolver, which is given the
            // modifier map built for BingoModifiers.HeartsOrSpades.
            builder.Register<CommonModPathResolver<IHosInfoProvider>>().
                WithParameter(new TypedParameter(
                    typeof(IReadOnlyDictionary<BingoModifiers, string>), 
                    CommonModPathResolver<IHosInfoProvider>.MapModifiersList(BingoModifiers.HeartsOrSpades))).
                As<IModFlyAnimPathResolver>().
                InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IHosMiniGameView, HosMiniGameView>().
                ExternallyOwned();

            builder.Register<IRoundSummaryStatesSetFactory, HosStatesFactory>();
            builder.
                Register<IHosRewardSummaryView, HosRewardSummaryView>().
                ExternallyOwned();
            builder.Register<HosState>();

            // For its IBingoRoomLayoutView parameter, the badge controller receives the layout
            // view registered under the name "BingoRoomLayout"; the progress bar controller below
            // is wired the same way.
            builder.RegisterController<HosPreRoundBadgeController>().
                WithResolveNamedParameter(typeof(IBingoRoomLayoutView),
                    "BingoRoomLayout");
            builder.Register<IHosPreRoundBadgeView, HosPreRoundBadgeView>().
                ExternallyOwned();

            builder.RegisterController<HosRoundProgressBarController>().
                WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IHosRoundProgressBarView, HosRoundProgressBarView>().
                ExternallyOwned();
        }
    }
}
