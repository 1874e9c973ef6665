/*
 * Daily-bonus tutorial for the slots map that uses the slots overlay view and the daily bonus
 * steps factory. It never runs, because its availability check always returns false.
 */
using BB.App.Tutorial.BingoMap.Regular.Steps;
using BB.App.Tutorial.Common;
using BB.App.Tutorial.SlotsMap.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;

namespace BB.App.Tutorial.SlotsMap
{
    public class SlotsMapDailyBonusTutorialController : OverlayMapDailyBonusTutorialController<ISlotsMapOverlayView>
    {
        /// <summary>
        /// One array is built per instance and returned on every SceneTypes read.
        /// </summary>
        private readonly SceneType[] _sceneTypes = new[] { SceneType.Slot };

        public SlotsMapDailyBonusTutorialController(IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            DailyBonusTutorialStepsFactory factory
        )
            : base(uiFactory,
                tutorialApi,
                stepsRepository,
                workflowManager,
                navigationStack,
                showPopupCommand,
                sceneHolder,
                factory
            )
        {
        }

        protected override SceneType[] SceneTypes
        {
            get { return _sceneTypes; }
        }

        protected override bool IsTutorialAvailable()
        {
            // Always false, so this tutorial is reported unavailable whatever the state or config.
            return false;
        }
    }
}
