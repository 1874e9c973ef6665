/*
 * Declares lookups of staged chest path strings through parameterless methods, one for each place
 * and size, so a caller picks a path by the method it calls rather than by an argument.
 */
namespace BB.Features.Rewards.Views.RewardContainer.StagedChest
{
    public interface IStagedChestPathResolver
    {
        string GetStagedChestRoomModuleDescribedPath();
        string GetSmallStagedChestRoomModuleDescribedPath();
        string GetDiceDefaultStagedChestRoomModuleDescribedPath();
        string GetDiceWinPopupStagedChestRoomModuleDescribedPath();
        string GetBigStagedChestRoomModuleDescribedPath();
        string GetLastRoundResultStagedChestPath();
    }
}
