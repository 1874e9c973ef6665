/*
 * Registers the CCPA services, views, controllers, API and analytics with the container. Settings
 * and the event aggregator are scoped to the "Authenticated" lifetime scope, so everything
 * resolved inside it shares one accepted value, one flag mirror and one event channel. The
 * remaining registrations use the builder's default lifetime. The popup and content-view
 * registrations are marked ExternallyOwned.
 */
using BB.Features.Composition.Infra;
using BB.Features.VideoAds.Ccpa.Analytics;
using BB.Features.VideoAds.Ccpa.Commands;
using BB.Features.VideoAds.Ccpa.Communication;
using BB.Features.VideoAds.Ccpa.Common;
using BB.Features.VideoAds.Ccpa.Controllers;
using BB.Features.VideoAds.Ccpa.Views;
using Ioc;

namespace BB.Features.VideoAds.Ccpa.Composition
{
    public class CcpaModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // common
            builder.Register<ICcpaFacade, CcpaFacade>();
            builder.Register<IOpenCcpaPrivacyPolicyAcceptancePopupCommand, OpenCcpaPrivacyPolicyAcceptancePopupCommand>();
            builder.Register<IOpenCcpaRefuseConfirmationPopupCommand, OpenCcpaRefuseConfirmationPopupCommand>();
            builder.Register<ICcpaPathResolver, CcpaPathResolver>();
            // ExternallyOwned leaves disposal of these views to the code that uses them. The
            // refuse-confirmation controller, for instance, disposes its popup in OnDispose.
            builder.Register<ICcpaPrivacyPolicyAcceptancePopup, CcpaPrivacyPolicyAcceptancePopup>().ExternallyOwned();
            builder.Register<ICcpaRefuseConfirmationPopup, CcpaRefuseConfirmationPopup>().ExternallyOwned();
            builder.Register<ICcpaPrivacyPolicyAcceptancePopupContentView, CcpaPrivacyPolicyAcceptancePopupContentView>().ExternallyOwned();
            // Settings and the aggregator use the same named scope, so the aggregator that
            // settings raises on is the one the facade exposes.
            builder.Register<ICcpaSettings, CcpaSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<CcpaEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");

            // preloader
            builder.Register<ICcpaResourcesPreloader, CcpaResourcesPreloader>();

            // controller
            builder.RegisterController<CcpaPrivacyPolicyAcceptanceController>();
            builder.RegisterController<CcpaRefuseConfirmationController>();

            // communication
            builder.Register<ICcpaApi, CcpaApi>();
            builder.Register<ICcpaPrivacyPolicyAcceptanceCommunicationService, CcpaPrivacyPolicyAcceptanceCommunicationService>();

            // analytics
            builder.Register<ICcpaAnalytics, CcpaAnalytics>();
        }
    }
}
