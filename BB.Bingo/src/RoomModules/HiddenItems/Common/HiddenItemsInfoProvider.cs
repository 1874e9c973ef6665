/*
 * Takes part in module collection. When the modules data carries a bingo_apple entry, Collect
 * builds the info and round models from it through the converter, and reports whether the module
 * is active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal class HiddenItemsInfoProvider : IHiddenItemsInfoProvider, IModuleCollector
    {
        private readonly IHiddenItemsDataConverter _hiddenItemsDataConverter;

        public HiddenItemsInfoProvider(IHiddenItemsDataConverter hiddenItemsDataConverter)
        {
            _hiddenItemsDataConverter = hiddenItemsDataConverter;
        }

        /// <summary>
        /// Becomes true only after a Collect call that received non-null data.
        /// </summary>
        public bool IsActive => InfoModel != null;
        /// <summary>
        /// Reads through InfoModel, so it dereferences null unless IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "bingo_apple";
        public ModuleType Type => ModuleType.PlugIn;
        public HiddenItemsInfoModel InfoModel { get; private set; }
        public HiddenItemsRoundModel RoundModel { get; private set; }
        /// <summary>
        /// Never set in this class; whatever assigns it from outside supplies the value.
        /// </summary>
        public HiddenItemsConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var data = modulesDto.bingo_apple;
            // When data is null, models from an earlier Collect are kept, so the result still
            // reports the earlier activity.
            if (data != null)
            {
                InfoModel = _hiddenItemsDataConverter.ToInfoModel(data);
                RoundModel = _hiddenItemsDataConverter.ToRoundModel(data);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
