/*
 * Tunable settings for the story trail, covering road definitions, crossroad mapping, timings,
 * character speed, touch, wheel and button zoom, scaling limits, popups, tutorial naming and music
 * fading. All members are plain mutable fields. Default provides a ready-made instance with an
 * empty road list and crossroad map, and fixed values for everything else.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    /// <summary>
    /// Road entry in the config, made of a name, a numeric id and a direction string.
    /// </summary>
    class StoryTrailRoadConfig
    {
        public string Name;
        public int Id;
        public string Direction;
    }
    
    class StoryTrailConfig
    {
        public StoryTrailRoadConfig[] Roads;
        
        /// <summary>
        /// Crossroads keyed by string, each mapped to an int; empty in Default.
        /// </summary>
        public Dictionary<string, int> Crossroads;
        
        public int EndMiniGameDelayMs;
        
        public float CharacterSpeed;

        public int TouchThreshold;
        public float TouchZoomCoefficient;
        public float WheelZoomCoefficient;
        public float ButtonsZoomCoefficient;
        public int TouchMoveStartTime;
        public float TouchMoveThreshold;
        
        public int MaxScale;
        public float TargetScaleByCentering;
        public int MiniGameSummaryPopupRewardsMaxAmount;
        /// <summary>
        /// Default is one shared mutable instance, so writing to its fields or collections changes
        /// it for every reader. The initializer also sets fields declared below it, because
        /// declaration order does not matter for an object initializer. TouchZoomCoefficient is
        /// 2/1000, which is 0.002.
        /// </summary>
        public static readonly StoryTrailConfig Default = new StoryTrailConfig
        {
            Roads = Array.Empty<StoryTrailRoadConfig>(),
            Crossroads = new Dictionary<string, int>(),
            EndMiniGameDelayMs = 5000,
            CharacterSpeed = 25.0f,
            TouchThreshold = 5,
            TouchZoomCoefficient = 2f / 1000,
            WheelZoomCoefficient = 0.05f,
            ButtonsZoomCoefficient = 0.01f,
            TouchMoveStartTime = 0,
            TouchMoveThreshold = 0.03f,
            MaxScale = 4,
            TargetScaleByCentering = 1.4f,
            MiniGameSummaryPopupRewardsMaxAmount = 8,
            DisconnectionPopupDurationMs = 5000,
            SummaryPopupDurationMs = 5000,
            TutorialDefaultName = "friend",
            TutorialUserNameMaxLength = 15,
            CityMusicLowVolume = 0,
            FadeCityMusicVolumeDurationMs = 500,
            RoundItemFlyBarDurationMs = 500
        };
        /// <summary>
        /// These fields follow Default in the source but are still set by its initializer, for
        /// example 5000 for both popup durations and 15 for TutorialUserNameMaxLength.
        /// </summary>
        public int DisconnectionPopupDurationMs;
        public int SummaryPopupDurationMs;
        public string TutorialDefaultName;
        public int TutorialUserNameMaxLength;
        public int CityMusicLowVolume;
        public int FadeCityMusicVolumeDurationMs;
        public int RoundItemFlyBarDurationMs;
    }
}
