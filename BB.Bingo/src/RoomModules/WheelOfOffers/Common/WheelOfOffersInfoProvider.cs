/*
 * Reports the Wheel of Offers plug-in module under id "woo" as active exactly when the city module
 * data carries a non-null woo entry.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WheelOfOffers.Common
{
    internal class WheelOfOffersInfoProvider : IModuleInfoProvider, IModuleCollector
    {
        public bool IsActive { get; private set; }
        public string Id => "woo";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto data)
        {
            // IsActive is overwritten on every Collect, so it reflects only the most recent city
            // data passed in.
            IsActive = data.woo != null;

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
