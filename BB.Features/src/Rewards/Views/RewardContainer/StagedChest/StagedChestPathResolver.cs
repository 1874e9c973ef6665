/*
 * Maps each staged chest variant to a fixed asset path, with every public getter passing a scene
 * file name to one private helper that adds the shared staged chest folder in front. Nothing
 * depends on input or state, so each call always returns the same string.
 */
namespace BB.Features.Rewards.Views.RewardContainer.StagedChest
{
    public class StagedChestPathResolver : IStagedChestPathResolver
    {
        public string GetStagedChestRoomModuleDescribedPath()
        {
            return GetStagedChestPath("brm_mini_chef_chest.object");
        }

        public string GetSmallStagedChestRoomModuleDescribedPath()
        {
            return GetStagedChestPath("brm_mini_chef_chest_small.object"); 
        }
        
        public string GetBigStagedChestRoomModuleDescribedPath()
        {
            return GetStagedChestPath("brm_big_chef_chest.object"); 
        }
        
        public string GetDiceDefaultStagedChestRoomModuleDescribedPath()
        {
            return GetStagedChestPath("dice_tier_bar.object"); 
        }
        
        public string GetDiceWinPopupStagedChestRoomModuleDescribedPath()
        {
            return GetStagedChestPath("dice_win_popup.object"); 
        }
        
        public string GetLastRoundResultStagedChestPath()
        {
            return GetStagedChestPath("last_round_result_chest.object");
        }

        /// <summary>
        /// For example, GetLastRoundResultStagedChestPath returns
        /// "dynamic/features/bingo_modules/chests/staged_chests/last_round_result_chest.object".
        /// </summary>
        private static string GetStagedChestPath(string scene)
        {
            return $"dynamic/features/bingo_modules/chests/staged_chests/{scene}";
        }
    }
}
