/*
 * Controls the mandatory bingo map tutorial on the BingoMap scene. Before the base controller
 * initializes, it marks some steps complete when the player has already chosen a dock. It offers
 * the tutorial only while a dynamic config switch leaves it enabled and some part of the flow is
 * still pending. Step construction comes from the BingoMapMandatoryTutorialStepsFactory passed to
 * the base. This class adds the scene filter, the step correction and the availability rule.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Steps;
using BB.App.Tutorial.BingoMap.Regular.Steps;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Experience;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Utils;
using DynamicConfig;

namespace BB.App.Tutorial.BingoMap.Regular
{
    public class BingoMapMandatoryTutorialController : OverlayMapMandatoryTutorialController<IBingoMapOverlayView>
    {
        private readonly IDynamicConfig _config;
        private readonly IExperienceTutorialService _experienceTutorialService;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        private readonly SceneType[] _sceneTypes = {SceneType.BingoMap};

        public BingoMapMandatoryTutorialController(
            IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            IDynamicConfig config,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager tutorialWorkflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            BingoMapMandatoryTutorialStepsFactory factory,
            IExperienceTutorialService experienceTutorialService,
            IFtueInfoFacade ftueInfoFacade
        ) : base(uiFactory, tutorialApi, stepsRepository, tutorialWorkflowManager, navigationStack, showPopupCommand,
            sceneHolder, factory)
        {
            _config = config;
            _experienceTutorialService = experienceTutorialService;
            _ftueInfoFacade = ftueInfoFacade;
        }

        protected override SceneType[] SceneTypes => _sceneTypes;

        protected override void OnInitialize()
        {
            // Runs before base.OnInitialize so that any step state the base initialization
            // consults is already corrected.
            CorrectCompletedSteps();

            base.OnInitialize();
        }

        protected override bool IsTutorialAvailable()
        {
            // The config flag vetoes everything. Otherwise any one pending item is enough: the
            // dock choice or welcome bonus step not yet completed, the big-win FTUE step still
            // available, or the new-icon tutorial requested. Example: with both steps completed
            // and no FTUE or icon work left, the result is false.
            return !_config.Get<bool>("tutorial:disable_bingo_map_tutorial") &&
                   (!_stepsRepository.IsStepCompleted(TutorialStepId.ChooseYourDock) ||
                    !_stepsRepository.IsStepCompleted(TutorialStepId.WelcomeBonusShown) ||
                    _ftueInfoFacade.IsStepAvailable(FtueTutorialStep.BigWinTutorialStep) ||
                    _experienceTutorialService.ShouldShowNewIconTutorial);
        }

        /// <summary>
        /// A completed ChooseYourDock means the daily bonus spotlight, welcome bonus and welcome
        /// bonus spotlight steps are treated as done. They are completed with silent: true, and
        /// this runs on every initialization in which ChooseYourDock is completed.
        /// </summary>
        private void CorrectCompletedSteps()
        {
            if (_stepsRepository.IsStepCompleted(TutorialStepId.ChooseYourDock))
            {
                _stepsRepository.CompleteStep(TutorialStepId.DailyBonusSpotlight, silent: true);
                _stepsRepository.CompleteStep(TutorialStepId.WelcomeBonus, silent: true);
                _stepsRepository.CompleteStep(TutorialStepId.WelcomeBonusSpotlight, silent: true);
            }
        }
    }
}
