namespace BB.Bingo.RoomModules.LightsOn.Common.Models
{
    /// <summary>
    /// What one lights-on mini-game plays: the round's rewards and the bulb animation's path.
    /// </summary>
    internal class LightsOnMiniGameModel
    {
        public LightsOnMiniGameModel(LightsOnRewardModel lightsOnReward, string itemAnimationPath)
        {
            LightsOnReward = lightsOnReward;
            ItemAnimationPath = itemAnimationPath;
        }

        public LightsOnRewardModel LightsOnReward { get; }
        public string ItemAnimationPath { get; }
    }
}
