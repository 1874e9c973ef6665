/*
 * Exposes the city preloader model on top of the shared module and skin info contracts.
 */
using BB.Bingo.RoomModules.CityPreloader.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal interface ICityPreloaderInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        CityPreloaderModel Model { get; }
    }
}
