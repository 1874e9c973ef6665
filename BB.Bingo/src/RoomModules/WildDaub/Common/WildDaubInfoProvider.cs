/*
 * Decides whether wild daub is available for a city. Collect marks the module active whenever the
 * DTO's powerups field is non-null, stores that flag, and returns it with the fixed "wild_daub" id
 * and the plug-in type.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WildDaub.Common
{
    internal class WildDaubInfoProvider: IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }
        public string Id => "wild_daub";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto data)
        {
            IsActive = data.powerups != null;
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
