/*
 * Holds the three asset paths of the mini game, fixed once constructed.
 */
namespace BB.Bingo.RoomModules.LightsOn.Common.Models
{
    /// <summary>
    /// The mini-game's asset paths for the current skin.
    /// </summary>
    internal class LightsOnMiniGamePathsData
    {
        /// <summary>
        /// Arguments are taken in order, and itemPath is stored as ItemAnimationPath.
        /// </summary>
        public LightsOnMiniGamePathsData(string minigamePath, string itemPath, string rewardPath)
        {
            MiniGamePath = minigamePath;
            ItemAnimationPath = itemPath;
            RewardPath = rewardPath;
        }

        public string MiniGamePath { get; }
        public string ItemAnimationPath { get; }
        public string RewardPath { get; }
    }
}
