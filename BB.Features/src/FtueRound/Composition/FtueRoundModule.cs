/*
 * Registers the services, views, components and event handlers of the Ftue round feature and of
 * its round summary with the Ioc container builder. The round part wires an API client, data
 * converter, info provider, views factory, communication service, level-up command, pattern
 * animator and FtueRoundController. It then adds a set of view components and many implementations
 * of IFtueRoundEventHandler and IFtueCellDaubedHandler. The summary part wires
 * FtueRoundSummaryController, its view and a set of IFtueRoundSummaryEventHandler implementations.
 * Only the info provider and the animator carry an explicit lifetime, and only the two views and
 * the card component are marked ExternallyOwned.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using Ioc;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.FtueRound.Communication;
using BB.Features.FtueRound.EventHandlers;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.Composition
{
    public class FtueRoundModule : ICompositionModule
    {
        /// <summary>
        /// The constructor is protected, so the module can only be created through a subclass.
        /// Because Load is virtual, that subclass can replace or extend these registrations.
        /// </summary>
        protected FtueRoundModule()
        {
        }

        public virtual void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<IFtueRoundDataConverter, FtueRoundDataConverter>();
            // This registration uses InstancePerLifetimeScope, so one info provider is created per
            // lifetime scope rather than following the default used by the neighbouring
            // registrations.
            builder.Register<IFtueRoundInfoProvider, FtueRoundInfoProvider>().InstancePerLifetimeScope();
            builder.Register<IFtueRoundViewsFactory, FtueRoundViewsFactory>();
            builder.Register<IFtueRoundCommunicationService, FtueRoundCommunicationService>();
            builder.Register<IFtueRoundLevelUpCommand, FtueTutorialLevelUpCommand>();
            // SingleInstance gives one animator for the whole container. It is the only
            // registration in this module with that lifetime.
            builder.Register<IFtueFlashBingoPatternCellsAnimator, FtueFlashBingoPatternCellsAnimator>().SingleInstance();
            
            builder.Register<IFtueRoundApi, FtueRoundApi>();
            builder.Register<IFtueRoundCommunicationService, FtueRoundCommunicationService>();
            // Controllers go through the separate RegisterController entry point instead of
            // Register. The summary controller below uses the same path.
            builder.RegisterController<FtueRoundController>();
            // The round view and the card component are marked ExternallyOwned, unlike the other
            // components registered after them.
            builder.Register<IFtueRoundView, FtueRoundView>().ExternallyOwned();
            builder.Register<FtueCardComponent>().ExternallyOwned();
            builder.Register<FtueCellComponent>();
            builder.Register<FtueCellCoinComponent>();
            builder.Register<FtueStatsComponent>();
            builder.Register<FtuePowerupsComponent>();
            builder.Register<FtueCellXpComponent>();
            builder.Register<FtueWelcomeBackPopupComponent>();
            builder.Register<FtueShadowCardPopupComponent>();
            builder.Register<FtuePowerupPointerComponent>();
            builder.Register<FtueDaubAlertTipComponent>();
            builder.Register<FtueFlashBingoPatternComponent>();
            // All of the following handlers are registered under the same IFtueRoundEventHandler
            // service, which gives that service eighteen registrations. They are added in the
            // order listed.
            builder.Register<IFtueRoundEventHandler, FtueTipRequestedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBallCalledHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBingoWonHandler>();
            builder.Register<IFtueRoundEventHandler, FtueRoundEndedHandler>();
            builder.Register<IFtueRoundEventHandler, FtuePowerupClickedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueShadowCardRequestedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueShadowCardFinishedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueShadowCardPopupShownHandler>();
            builder.Register<IFtueRoundEventHandler, FtueReadyCellDaubedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBadCellDaubedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBadBingoClickedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBingoPointerRequestedHandler>();
            builder.Register<IFtueRoundEventHandler, FtueDaubAlertRequestedHandler>();
            builder.Register<IFtueRoundEventHandler, FtuePowerupIsReadyHandler>();
            builder.Register<IFtueRoundEventHandler, FtueDaubAlertTipShownHandler>();
            builder.Register<IFtueRoundEventHandler, FtueTipHiddenHandler>();
            builder.Register<IFtueRoundEventHandler, FtueRoundAnalyticsHandler>();
            builder.Register<IFtueRoundEventHandler, FtueBingoPointerShownHandler>();
            // Three implementations share IFtueCellDaubedHandler. This service is kept separate
            // from the round event handlers above.
            builder.Register<IFtueCellDaubedHandler, FtueCellDaubedHandler>();
            builder.Register<IFtueCellDaubedHandler, FtueCoinsCellDaubedHandler>();
            builder.Register<IFtueCellDaubedHandler, FtueChestCellDaubedHandler>();

            // Summary screen wiring follows. It has its own controller and an ExternallyOwned
            // view, on the same pattern as the round screen.
            builder.RegisterController<FtueRoundSummaryController>();
            builder.Register<IFtueRoundSummaryView, FtueRoundSummaryView>().ExternallyOwned();
            // Fifteen handlers are registered under IFtueRoundSummaryEventHandler, in the order
            // listed. Most of them are named after the start or end of a reward fly.
            builder.Register<IFtueRoundSummaryEventHandler, FtueChestAmountChangedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueRewardFromChestFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueRewardFromChestFlyStartedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueDoublePayoutFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCollectionItemFlyStartedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCollectionItemFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCreditFromBingoFlyStartedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCreditFromBingoFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueXpFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCollectionItemAppearedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueUnlockFlyEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueRoundSummaryAnalyticsHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueRoundSummaryEndedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCoinsFromBingoAndDaubsFlyStartedHandler>();
            builder.Register<IFtueRoundSummaryEventHandler, FtueCoinsFromBingoAndDaubsFlyEndedHandler>();
        }
    }
}
