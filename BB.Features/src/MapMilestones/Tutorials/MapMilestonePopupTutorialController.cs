/*
 * Runs a map-milestone popup tutorial in the bingo map and bingo view scenes. On start it shows a
 * spinner overlay while it downloads a remote overlay view. If the download succeeds, the view is
 * added to the canvas, the tutorial is marked loaded, and control passes to the base start, which
 * drives the steps built by the injected factory. If it fails, the tutorial completes as
 * NotAvailable and the base start never runs. The controller is also its own step context, so
 * steps reach the downloaded overlay through OverlayScene, and stopping or disposing tears that
 * overlay down.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.MapMilestones.Tutorials.Steps;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt;
using Core;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Tutorials
{
    internal class MapMilestonePopupTutorialController : TutorialControllerBase<IMapMilestoneTutorialStepContext>,
        ITutorialSceneService, IMapMilestoneTutorialStepContext
    {
        /// <summary>
        /// Dereferences _overlay, so it only works after OnStart has stored a downloaded view;
        /// before that, or after a failed download, it throws a NullReferenceException.
        /// </summary>
        public override ContainerNode OverlayScene => _overlay.Content;

        private readonly IMapMilestoneResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Assigned once in OnStart on a successful download and left null otherwise; OnStop and
        /// OnDispose both release it.
        /// </summary>
        private IContentView _overlay;
        /// <summary>
        /// Handed to the base class through SceneTypes; the tutorial is tied to these two scenes
        /// only.
        /// </summary>
        private readonly SceneType[] _sceneTypes = { SceneType.BingoMap, SceneType.BingoView };

        public MapMilestonePopupTutorialController(
            IMapMilestoneFacade mapMilestoneFacade,
            IUiFactory uiFactory,
            ITutorialFacade tutorialFacade,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            Func<IMapMilestoneFacade, MapMilestonePopupTutorialStepsFactory> factory,
            IMapMilestoneResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IOverlayFactory overlayFactory)
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder,
                factory(mapMilestoneFacade))
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            // The bundle id comes from the resolver's room tutorial bundle, not from the map
            // milestone paths used elsewhere.
            ResourcesBundleId = pathResolver.RoomTutorialBundleId;
            _overlayFactory = overlayFactory;
        }
        
        /// <summary>
        /// Returning this lets steps use the controller's own members, such as OverlayScene and
        /// StopToken, as their context.
        /// </summary>
        protected override IMapMilestoneTutorialStepContext Context => this;
        protected override SceneType[] SceneTypes => _sceneTypes;

        public ControllerBase TutorialController => this;
        protected override bool IsTutorialAvailable()
        {
            // Always true; whether the tutorial can really run is decided by the overlay download
            // in OnStart.
            return true;
        }

        /// <summary>
        /// Being async void, nothing awaits this method. base.OnStart runs only after the download
        /// has finished and the spinner is gone.
        /// </summary>
        protected override async void OnStart()
        {
            // The spinner is disposed when this block exits, both on the early return and before
            // base.OnStart.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // StopToken is passed so that stopping the tutorial also cancels the download.
                var downloadResult = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                    _pathResolver.GetOverlayViewPath(), DownloadSettings.Default, StopToken);

                if (downloadResult.IsCompleted)
                {
                    _overlay = downloadResult.Result;
                    Canvas.AddChild(_overlay);

                    IsTutorialLoaded = true;
                }
                else
                {
                    // The return skips base.OnStart, so no step runs without the overlay.
                    Complete(TutorialResult.NotAvailable);
                    return;
                }
            }

            base.OnStart();
        }

        protected override void OnStop()
        {
            // The overlay is removed and disposed when the tutorial stops. If loading failed,
            // _overlay is null and the removal does nothing.
            Canvas.RemoveChild(_overlay, ComponentRemoveMode.RemoveAndDispose);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Covers disposal without a prior stop, where the overlay would still be held.
            _overlay?.DisposeIfNotNull();
            base.OnDispose();
        }
    }
}
