/*
 * Reports the net_communication Core module, with its active flag read from game_options in the
 * city module data.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.Room.NetworkCommunication.Common
{
    internal class NetCommunicationInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }

        public string Id => "net_communication";

        public ModuleType Type => ModuleType.Core;

        public CollectResult Collect(CityModuleDto data)
        {
            // Without game_options, the previous IsActive value is reported, which is false on
            // first use.
            if (data.game_options != null)
            {
                IsActive = data.game_options.ixtalor.isActive;
            }
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
