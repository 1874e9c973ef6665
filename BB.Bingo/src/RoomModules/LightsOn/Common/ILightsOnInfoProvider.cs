/*
 * Declares the Lights On info provider, which exposes its info model, a reward model with a flag
 * for whether any rewards exist, and the mini-game paths.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.LightsOn.Common.Models;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal interface ILightsOnInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        LightsOnInfoModel Model { get; }

        LightsOnRewardModel LightsOnReward { get; }
        
        bool HasLightsOnRewards { get; }
        
        LightsOnMiniGamePathsData MiniGamePaths { get; }
    }
}
