/*
 * Registers the map tutorials: a workflow manager, a map panel feature launcher, and for each
 * tutorial group its controllers, steps factories, commands and views. Overlays and views are
 * ExternallyOwned, so the container never disposes them. The braced blocks only group
 * registrations visually and add no scope of their own. The generic FtueMapTutorialController is
 * registered once per steps-factory type, and each factory is registered just below.
 */
using BB.App.Tutorial;
using BB.App.Tutorial.BingoMap.Ftue;
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Friends.Bsn;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.App.Tutorial.Common.Friends.Nfc;
using BB.App.Tutorial.Common.Friends.Nfc.Views;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class MapTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One manager per authenticated scope, so every tutorial in that scope shares the same
            // workflow state.
            container.Register<IMapTutorialWorkflowManager, MapTutorialWorkflowManager>()
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            // The map panel hands a closed daily bonus to its feature launchers; this one tells the
            // map tutorials' workflow.
            container.Register<IMapPanelFeatureLauncher, PostDailyBonusTutorialMapPanelFeatureLauncher>();

            // BsnFriendsFtue
            container.Register<MapFriendsTutorialStepsFactory>();

            {
                // The friends tutorial's overlay and highlight view are externally owned, while
                // its steps factory and command are plain registrations.
                container.RegisterController<MapFriendsTutorialController>();
                container.Register<IMapFriendsTutorialOverlay, MapFriendsTutorialOverlay>()
                    .ExternallyOwned();
                container.Register<IMapFriendsTutorialHighlightView, MapFriendsTutorialHighlightView>()
                    .ExternallyOwned();
                container.Register<IOpenTutorialFriendsCenterCommand, OpenTutorialFriendsCenterCommand>();
            }

            // BingoMapFtue
            container.RegisterController<FtueMapTutorialController<FtueMapTutorialLobbyStepsFactory>>();
            container.RegisterController<FtueMapTutorialController<FtueMapTutorialFirstMilestoneNotCompletedStepsFactory>>();
            container.RegisterController<FtueMapTutorialController<FtueMapPowerupWidgetTutorialStepsFactory>>();
            // Each factory here matches the type argument of one controller registration above, so
            // that controller can receive it.
            container.Register<FtueMapTutorialLobbyStepsFactory>();
            container.Register<FtueMapTutorialFirstMilestoneNotCompletedStepsFactory>();
            container.Register<FtueMapPowerupWidgetTutorialStepsFactory>();
            container.Register<IFtueMapLobbyFlowService, FtueMapLobbyFlowService>();

            // BdmNfcFtue
            {
                // New and existing users get separate controllers, steps factories and open
                // commands.
                container.RegisterController<NewFriendsCenterMapTutorialController>();
                container.Register<NewFriendsCenterMapTutorialStepsFactory>();
                container.Register<IOpenNewFriendsCenterTutorialCommand, OpenNewFriendsCenterNewFriendsCenterTutorialCommand>();
                container.Register<INewFriendsCenterMapTutorialOverlayView, NewFriendsCenterMapTutorialOverlayView>()
                    .ExternallyOwned();
                container.RegisterController<NewFriendsCenterExistingUserTutorialController>();
                container.Register<NewFriendsCenterExistingUserTutorialStepFactory>();
                container.Register<IOpenTutorialForExistingUserCommand, OpenTutorialForExistingUserCommand>();
            }

            // BdmNfcGiftFtue
            {
                container.Register<NewFriendsCenterMapGiftTutorialStepsFactory>();
                // Registered under its base type with a plain Register rather than
                // RegisterController, and externally owned like the views.
                container.Register<NewFriendsCenterMapGiftTutorialControllerBase, NewFriendsCenterMapGiftTutorialController>()
                    .ExternallyOwned();
                container.Register<INewFriendsCenterMapGiftTutorialOverlayView, NewFriendsCenterMapGiftTutorialOverlayView>()
                    .ExternallyOwned();
            }
        }
    }
}
