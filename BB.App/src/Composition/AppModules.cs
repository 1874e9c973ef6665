/*
 * Lists the app-level composition modules that Bootstrapper merges after the framework and feature
 * groups. The Modules getter is an iterator, so nothing is built until it is enumerated, and each
 * enumeration constructs a fresh instance of every module in the order written. The list covers
 * event streaming, environment decorators, dynamic config, loading, authentication, HUD and UI
 * views, the map, messaging and several feature modules.
 */
using System.Collections.Generic;
using BB.App.AkamaiDiagnostics.Composition;
using BB.App.Apptim.Composition;
using BB.App.DynamicConfig.Composition;
using BB.App.EventStreaming.Composition;
using BB.App.Facelift.Composition;
using BB.App.GradualLobbyUi.Composition;
using BB.App.Map.Composition;
using BB.App.StandaloneTutorial.Composition;
using BB.Features.BingoPoints.Composition;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.DeepLinks.Composition;
using BB.Features.User.Inventory.TierMultipliers.Composition;

namespace BB.App.Composition
{
    public class AppModules : IModules
    {
        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                // Modules are yielded top to bottom, so a consumer that loads them in enumeration
                // order sees event streaming first and the gradual lobby UI last.
                yield return new EventStreamModule();
                yield return new EnvironmentModule();
                yield return new DynamicConfigModule();
                yield return new LoadingModule();
                yield return new AuthenticationModule();
                yield return new HudModule();
                yield return new FaceliftAppModule();
                yield return new AppUiModule();
                yield return new FeaturesUiModule();
                yield return new SessionModule();
                yield return new MapModule();
                yield return new MapContentModule();
                yield return new MapTutorialModule();
                yield return new BingoPointsModule();
                yield return new FeaturesSystemObserverModule();
                yield return new DeepLinksModule();
                yield return new TierMultipliersModule();
                yield return new IxtalorModule();
                yield return new IxtalorMessagingModule();
                yield return new MessagingModule();
                yield return new AkamaiDiagnosticsModule();
                yield return new ShowingBehaviorModule();
                yield return new StandaloneTutorialModule();
                yield return new ApptimModule();
                yield return new GradualLobbyUiModule();
            }
        }
    }
}
