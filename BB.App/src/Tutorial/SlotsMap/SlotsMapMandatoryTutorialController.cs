/*
 * Mandatory tutorial for the slots map, shown over the slots overlay view with steps from
 * SlotsMapMandatoryTutorialStepsFactory. It runs on the Slot scene and can be switched off by a
 * dynamic config flag.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.SlotsMap.Steps;
using BB.App.Tutorial.SlotsMap.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Communication;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using DynamicConfig;

namespace BB.App.Tutorial.SlotsMap
{
    public class SlotsMapMandatoryTutorialController : OverlayMapMandatoryTutorialController<ISlotsMapOverlayView>
    {
        /// <summary>
        /// Read on each availability check, so a config change takes effect at the next check.
        /// </summary>
        private readonly IDynamicConfig _config;
        /// <summary>
        /// One array is built per instance and returned on every SceneTypes read.
        /// </summary>
        private readonly SceneType[] _sceneTypes = new[] { SceneType.Slot };

        public SlotsMapMandatoryTutorialController(IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            IDynamicConfig config,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager tutorialWorkflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            SlotsMapMandatoryTutorialStepsFactory factory
        )
            : base(uiFactory,
                tutorialApi,
                stepsRepository,
                tutorialWorkflowManager,
                navigationStack,
                showPopupCommand,
                sceneHolder,
                factory
            )
        {
            _config = config;
        }

        protected override SceneType[] SceneTypes
        {
            get { return _sceneTypes; }
        }

        protected override bool IsTutorialAvailable()
        {
            // The flag is negated: true disables the tutorial, false allows it. The optional slots
            // tutorial reads the same key, so one flag turns off both.
            return !_config.Get<bool>("tutorial:disable_slots_map_tutorial");
        }
    }
}
