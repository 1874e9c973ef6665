/*
 * Decides whether the current scene should run with only the dedicated system features, based on
 * whether a map tutorial is still pending. On the slots map this holds while the slots tutorial is
 * enabled in config and not yet completed. On the default and bingo map scenes it holds while the
 * bingo tutorial is not completed and either the user is new or the tutorial is not disabled. New
 * users therefore get the bingo tutorial even when config disables it. Any other scene returns
 * false.
 */
using BB.Features.City.Models;
using BB.Features.Tutorial;
using BB.Features.Utils;
using DynamicConfig;

namespace BB.Features.Communication
{
    public class DedicatedSystemFeaturesChecker : IDedicatedSystemFeaturesChecker
    {
        private readonly ITutorialEligibilityChecker _eligibilityChecker;
        private readonly ISceneHolder _sceneHolder;
        private readonly IDynamicConfig _config;

        public DedicatedSystemFeaturesChecker(ITutorialEligibilityChecker eligibilityChecker,
            ISceneHolder sceneHolder,
            IDynamicConfig config)
        {
            _eligibilityChecker = eligibilityChecker;
            _sceneHolder = sceneHolder;
            _config = config;
        }

        public bool AreSystemFeaturesOnly()
        {
            switch (_sceneHolder.Scene)
            {
                case SceneType.SlotsMap:
                    return !_config.Get<bool>("tutorial:disable_slots_map_tutorial") && !_eligibilityChecker.IsMapTutorialCompleted(CityType.Slots);
                case SceneType.Default:
                case SceneType.BingoMap:
                    return (_eligibilityChecker.IsNewUser() || !_config.Get<bool>("tutorial:disable_bingo_map_tutorial")) && !_eligibilityChecker.IsMapTutorialCompleted(CityType.Bingo);
                default:
                    return false;
            }
        }
    }
}
