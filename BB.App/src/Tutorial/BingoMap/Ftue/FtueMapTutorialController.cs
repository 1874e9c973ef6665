/*
 * Runs the FTUE map tutorial and passes itself to every step as the steps context. Setup shows a
 * spinner overlay while the loader fetches the lobby tutorial. It reports Completed if that load
 * succeeded and Cancelled if it did not. Steps reach the map and HUD scene nodes by walking up
 * from the canvas, await events on the workflow manager, and can call SkipFtueMapTutorial to end
 * the flow early.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.BingoMap.Ftue.Steps;
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Controllers;
using BB.Features.DailyBonus;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;

namespace BB.App.Tutorial.BingoMap.Ftue
{
	public class FtueMapTutorialController<TTutorialStepsFactory> : TutorialControllerBase<IFtueMapTutorialStepsContext>, IFtueMapTutorialStepsContext
			where TTutorialStepsFactory : ITutorialStepsFactory<IFtueMapTutorialStepsContext>
	{
		private readonly IOverlayFactory _overlayFactory;
		private readonly IFtueLoader _ftueLoader;

		/// <summary>
		/// SceneTypes returns this array, so the tutorial is tied only to the map overlay scene.
		/// </summary>
		private readonly SceneType[] _sceneTypes =
		{
				SceneType.MapOverlay,
		};

		public FtueMapTutorialController(IFtueResourcesPathResolver pathResolver, IUiFactory uiFactory, ITutorialFacade tutorialFacade, NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand,
				ISceneHolder sceneHolder, TTutorialStepsFactory factory, IOverlayFactory overlayFactory, IFtueLoader ftueLoader, IMapTutorialWorkflowManager workflowManager)
				: base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
		{
			_overlayFactory = overlayFactory;
			_ftueLoader = ftueLoader;
			// The bundle id is read from the resolver once, at construction, and is not refreshed
			// later.
			ResourcesBundleId = pathResolver.MapTutorialBundleId;
			WorkflowManager = workflowManager;
		}

		/// <summary>
		/// Returning this is what gives steps access to MapScene, HudScene, WorkflowManager and
		/// SkipFtueMapTutorial.
		/// </summary>
		protected override IFtueMapTutorialStepsContext Context => this;

		protected override SceneType[] SceneTypes => _sceneTypes;

		public override Monosyne.Scene.V3.ContainerNode OverlayScene => null;

		/// <summary>
		/// The direct cast throws InvalidCastException if the canvas parent is not a ContainerNode.
		/// HudScene uses the same cast one level higher, so it sits two levels above Canvas.
		/// </summary>
		public Monosyne.Scene.V3.ContainerNode MapScene => (Monosyne.Scene.V3.ContainerNode) Canvas.Parent;

		public Monosyne.Scene.V3.ContainerNode HudScene => (Monosyne.Scene.V3.ContainerNode) MapScene.Parent;

		public IMapTutorialWorkflowManager WorkflowManager { get; }

		protected override async Task<Core.IOperationResult> SetupTutorialAsync()
		{
			// The using block disposes the spinner when loading ends, including when the await
			// throws.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
			{
				IsTutorialLoaded = await _ftueLoader.LoadLobbyTutorialAsync(ViewContext, StopToken);
			}

			return IsTutorialLoaded ? Core.OperationResult.Completed : Core.OperationResult.Cancelled;
		}

		/// <summary>
		/// There is no gating condition, so the tutorial is always available.
		/// </summary>
		protected override bool IsTutorialAvailable() => true;

		/// <summary>
		/// The daily bonus step calls this when its tooltip is closed. Both steps are marked done
		/// so the tutorial does not resume.
		/// </summary>
		public void SkipFtueMapTutorial()
		{
			TryCompleteStep(TutorialStepId.FtueMilestoneCityButton);
			TryCompleteStep(TutorialStepId.FtueLobbyDailyBonus);
		}

		/// <summary>
		/// The check stops an already completed step from being completed a second time.
		/// </summary>
		private void TryCompleteStep(TutorialStepId stepId)
		{
			if (!TutorialFacade.IsStepCompleted(stepId))
			{
				CompleteStep(stepId);
			}
		}
	}
}
