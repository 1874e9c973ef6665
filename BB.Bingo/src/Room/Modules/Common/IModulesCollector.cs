/*
 * Turns one CityModuleDto into a read-only collection of ModuleModel, where IModuleCollector
 * yields a single CollectResult.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.Modules.Common
{
    internal interface IModulesCollector
    {
        IReadOnlyCollection<ModuleModel> Collect(CityModuleDto data);
    }
}
