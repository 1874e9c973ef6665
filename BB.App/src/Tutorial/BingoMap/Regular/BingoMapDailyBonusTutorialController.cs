/*
 * Decides whether the daily bonus tutorial may start on the bingo map. It adds bingo-specific
 * conditions to the generic overlay map daily bonus controller, which receives the UI, repository,
 * workflow and step factory dependencies through the constructor. The controller limits itself to
 * the BingoMap scene. It answers availability from three sources: the daily bonus facade's state,
 * the step repository, and the featured system's daily bonus tutorial config.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Steps;
using BB.App.Tutorial.BingoMap.Regular.Steps;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.DailyBonus;
using BB.Features.DailyBonus.Models;
using BB.Features.Experience;
using BB.Features.FeaturedSystem;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Utils;
using BB.MonosyneExt;
using DynamicConfig;

namespace BB.App.Tutorial.BingoMap.Regular
{
    public class BingoMapDailyBonusTutorialController : OverlayMapDailyBonusTutorialController<IBingoMapOverlayView>
    {
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        /// <summary>
        /// Single-element array returned by SceneTypes, allocated once per controller rather than
        /// on every property read.
        /// </summary>
        private readonly SceneType[] _sceneTypes = {SceneType.BingoMap};

        public BingoMapDailyBonusTutorialController(
            IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            IDailyBonusFacade dailyBonusFacade,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            DailyBonusTutorialStepsFactory factory) :
            base(uiFactory, tutorialApi, stepsRepository, workflowManager, navigationStack, showPopupCommand,
                sceneHolder, factory)
        {
            _dailyBonusFacade = dailyBonusFacade;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        protected override SceneType[] SceneTypes => _sceneTypes;

        protected override bool IsTutorialAvailable()
        {
            // A bonus that is either available now or in the Current state qualifies; any other
            // state falls through to false.
            if (_dailyBonusFacade.DailyBonus.Available ||
                _dailyBonusFacade.DailyBonus.State == DailyBonusState.Current)
            {
                // Both the completed welcome bonus step and an available tutorial config are
                // required; if either is missing, the result is false.
                if (_stepsRepository.IsStepCompleted(TutorialStepId.WelcomeBonusShown) &&
                    _featuredSystemGameConfigs.DailyBonusTutorialConfig.IsAvailable)
                {
                    // Once the config reports the lobby step as shown, the tutorial is no longer
                    // offered.
                    return !_featuredSystemGameConfigs.DailyBonusTutorialConfig.Config.IsTutorialLobbyStepShown;
                }
            }
            return false;
        }
    }
}
