/*
 * Exposes the chef special chest model on top of the shared module info contract.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Features.Chef.External.RoomModule.Models;

namespace BB.Bingo.RoomModules.Chef.Common
{
    internal interface IChefInfoProvider : IModuleInfoProvider
    {
        ChefSpecialChestModel SpecialChestModel { get; }
    }
}
