/*
 * Reads round events settings from city module data and reports through CollectResult whether the
 * plug-in is active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using Logger = XLog.Logger;

namespace BB.Bingo.RoomModules.RoundEvents.Common
{
    internal class RoundEventsInfoProvider : IRoundEventsInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }
        public string Id => "round_events";
        public ModuleType Type => ModuleType.PlugIn;

        public bool IsBffModeActive { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // IsBffModeActive can only be switched on. A later Collect call without bff data
            // leaves it true.
            if (data.bff != null)
            {
                IsBffModeActive = true;       
            }
            
            // Without game_options, the previous IsActive value is kept, so a first call with none
            // reports false.
            if (data.game_options != null)
            {
                IsActive = data.game_options.roundEvents.isActive;
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
