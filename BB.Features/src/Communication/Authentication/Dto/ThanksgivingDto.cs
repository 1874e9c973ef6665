/*
 * Thanksgiving payload: skin, boost, current and previous state, mini-game, boost widget feature
 * and settings. Previous and current state share one type for comparison.
 */
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingDto
    {
        public string skinName;
        public ThanksgivingBoostDto boost;
        public ThanksgivingStateDto currentState;
        public ThanksgivingStateDto previousState;
        public ThanksgivingMinigameDto miniGame;
        public FeatureDto boostWidgetFeature;
        public ThanksgivingSettingsDto settings;
    }
}
