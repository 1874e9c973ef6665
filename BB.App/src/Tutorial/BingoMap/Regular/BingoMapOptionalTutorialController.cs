/*
 * Decides when the optional bingo map walkthrough may run and ties it to the bingo map scene. It
 * hands its UI, step and workflow services to the overlay base class and adds only the scene list
 * and the availability check.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Steps;
using BB.App.Tutorial.BingoMap.Regular.Steps;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Utils;
using DynamicConfig;

namespace BB.App.Tutorial.BingoMap.Regular
{
    /// <summary>
    /// Shows the optional walkthrough on the bingo map until WelcomeOffers is completed.
    /// </summary>
    public class BingoMapOptionalTutorialController : OverlayMapOptionalTutorialController<IBingoMapOverlayView>
    {
        /// <summary>
        /// Kept so the disable flag is read on every availability check instead of once at
        /// construction.
        /// </summary>
        private readonly IDynamicConfig _config;
        /// <summary>
        /// Held in a field so SceneTypes returns the same one-element array on each call.
        /// </summary>
        private readonly SceneType[] _sceneTypes = {SceneType.BingoMap};

        public BingoMapOptionalTutorialController(
            IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            IDynamicConfig config,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            BingoMapOptionalTutorialStepsFactory factory
        ) : base(uiFactory, tutorialApi, stepsRepository, workflowManager, navigationStack, showPopupCommand,
            sceneHolder, factory)
        {
            _config = config;
        }

        protected override SceneType[] SceneTypes => _sceneTypes;

        /// <summary>
        /// Shares the disable flag with the mandatory walkthrough, so one setting turns both off.
        /// </summary>
        protected override bool IsTutorialAvailable()
        {
            // With the flag false and WelcomeOffers not completed, this returns true; either
            // condition flipping returns false.
            return !_config.Get<bool>("tutorial:disable_bingo_map_tutorial") &&
                   !_stepsRepository.IsStepCompleted(TutorialStepId.WelcomeOffers);
        }
    }
}
