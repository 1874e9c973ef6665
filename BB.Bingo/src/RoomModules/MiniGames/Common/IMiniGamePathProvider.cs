/*
 * Declares path building from a bundle id with an object name, or with an Htg flag for rewards.
 */
namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal interface IMiniGamePathProvider
    {
        string ResolveMiniGamePath(string bundleId, string objectName);
        
        string ResolveMiniGameRewardPath(string bundleId, bool isHtgItem);
    }
}
