/*
 * Lists the composition modules of the framework layer. They come through a lazy iterator, so each
 * module object is created only when the caller reaches it. EarlyBootstrapperModule, which
 * supplies the Directories instance that DirectoriesModule resolves, is not in this list.
 * LaunchFromCacheModule sits here, while LaunchFromCacheConfiguredModule is loaded for the
 * "Configured" scope by ConfiguredScopeCompositionModule.
 */
using System.Collections.Generic;
using BB.Features.Assets.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Tutorial;
using BB.Features.ANRs.Composition;
using BB.Features.Crashes.Composition;
using BB.Features.ErrorHandling.Composition;
using BB.Features.FeaturedSystem.Composition;
using BB.Features.Gdpr;
using BB.Features.Infra.Composition;
using BB.Features.Payments.Composition;
using BB.Features.PaymentSettings.Composition;
using BB.Features.Resources.Composition;
using BB.Features.SocialNetwork.Composition;
using BB.Features.Store.Composition;
using BB.Features.UpdateAcessToken.Composition;
using BB.Features.OneConnect.Composition;
using BB.Features.LaunchFromCache.Composition;

namespace BB.Features.Composition
{
    public class FrameworkModules :IModules
    {
        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                // The assets folder's module (common views, the asset converter and commands); the
                // name alone would bind to this namespace's older copy, which holds only the views.
                yield return new Assets.Composition.CommonAssetsModule();

                // Yielded before ApiModule, whose IRequestConveyor decorators wrap the conveyor
                // registered by this module.
                yield return new CommunicationModule();
                yield return new PaymentsModule();
                yield return new PaymentSettingsModule();
                yield return new FeaturedSystemModule();
                yield return new StaticDataModule();
                yield return new SettingsModule();
                yield return new DirectoriesModule();
                yield return new SocialNetworkModule();
                yield return new OneConnectModule();
                yield return new ResourcesModule();
                yield return new ApiModule();
                yield return new StaticDataApiModule();
                yield return new ErrorHandlingModule();
                yield return new TutorialModule();
                yield return new GdprModule();
                yield return new UpdateAcessTokenModule();
                yield return new InfraModule();
                yield return new StoreModule();
                yield return new AnrReportingModule();
                yield return new CrashesModule();
                yield return new LaunchFromCacheModule();
            }
        }
    }
}
