/*
 * An async event carrying the updated city module data, set once in the constructor and read
 * through a readonly field.
 */
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.Common.Events
{
    internal class RoomModulesUpdatedEvent : AsyncEvent
    {
        public readonly CityModuleDto Data;

        public RoomModulesUpdatedEvent(CityModuleDto data)
        {
            Data = data;
        }
    }
}
