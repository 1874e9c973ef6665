/*
 * Turns one CityModuleDto into a single CollectResult in one call.
 */
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.Modules.Common
{
    internal interface IModuleCollector
    {
        CollectResult Collect(CityModuleDto data);
    }
}
