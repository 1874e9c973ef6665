/*
 * Registers shadow cards as a plug-in module: Collect reads the city module DTO, keeps the shadow
 * card block's skin name, and reports whether that name makes the module active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.ShadowCard.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    /// <summary>
    /// Module entry for shadow cards; active once the city data carried a shadow card block.
    /// </summary>
    internal class ShadowCardInfoProvider : IShadowCardInfoProvider, IModuleCollector
    {
        public bool IsActive => SkinName != null;
        public string Id => "shadow_card";
        public ModuleType Type => ModuleType.PlugIn;
        public string SkinName { get; private set; }
        public ShadowCardConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // A DTO without a shadow card block leaves SkinName as it was, so an earlier collect
            // stays in effect; a block whose skinName is null makes the module inactive.
            if (data.shadow_card != null)
                SkinName = data.shadow_card.skinName;
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
