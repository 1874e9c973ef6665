/*
 * Registers the bingo round as a core module that is always active. Collect ignores the city
 * module data and reports only this fixed id, type and active flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.Round.Common
{
    internal class RoundInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive => true;
        public string Id => "bingo_round";
        public ModuleType Type => ModuleType.Core;
        
        public CollectResult Collect(CityModuleDto cityModules)
        {
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
