/*
 * Records whether the disconnect indicator is switched on in the module data it is given. It
 * reports this as an always-present plug-in module with the id "disconnect_indicator".
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DisconnectIndicator.Common
{
    internal class DisconnectIndicatorInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }

        public string Id => "disconnect_indicator";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto data)
        {
            // When game_options is missing, IsActive keeps its previous value, which is false
            // until a payload with options arrives.
            if (data.game_options != null)
                IsActive = data.game_options.disconnectIndicator.isActive;
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
