/*
 * Optional tutorial for the slots map, shown over the slots overlay view with steps from
 * SlotsMapOptionalTutorialStepsFactory. It runs on the Slot scene and is switched off by the same
 * config flag as the mandatory slots tutorial.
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
    public class SlotsMapOptionalTutorialController : OverlayMapOptionalTutorialController<ISlotsMapOverlayView>
    {
        private readonly IDynamicConfig _config;
        /// <summary>
        /// One array is built per instance and returned on every SceneTypes read.
        /// </summary>
        private readonly SceneType[] _sceneTypes = new[] { SceneType.Slot };

        public SlotsMapOptionalTutorialController(IUiFactory uiFactory,
            ITutorialApi tutorialApi,
            IDynamicConfig config,
            ITutorialStepsRepository stepsRepository,
            IMapTutorialWorkflowManager workflowManager,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            SlotsMapOptionalTutorialStepsFactory factory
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
            _config = config;
        }

        protected override SceneType[] SceneTypes
        {
            get { return _sceneTypes; }
        }

        protected override bool IsTutorialAvailable()
        {
            // Negated flag: true disables the tutorial. This is the same key the mandatory slots
            // tutorial reads.
            return !_config.Get<bool>("tutorial:disable_slots_map_tutorial");
        }
    }
}
