/*
 * Keeps the latest hidden-objects models for the room. Collect reads the hidden_objects section of
 * the module DTO and, when it is present, converts it through the injected converter into the info
 * and round models. The CollectResult reports the module as active once an info model exists, and
 * consumers read InfoModel and RoundModel after collection.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    [UsedImplicitly]
    internal class HiddenObjectsInfoProvider : IHiddenObjectsInfoProvider, IModuleCollector
    {
        private readonly IHiddenObjectsDataConverter _hiddenObjectsDataConverter;

        public HiddenObjectsInfoProvider(IHiddenObjectsDataConverter hiddenObjectsDataConverter)
        {
            _hiddenObjectsDataConverter = hiddenObjectsDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string Id => "hidden_objects";
        public ModuleType Type => ModuleType.PlugIn;
        /// <summary>
        /// Dereferences InfoModel, so read it only while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public HiddenObjectsInfoModel InfoModel { get; private set; }
        public HiddenObjectsRoundModel RoundModel { get; private set; }

        public CollectResult Collect(CityModuleDto moduleDto)
        {
            HiddenObjectsDto dto = moduleDto.hidden_objects;
            // A DTO without the section keeps any earlier models, so IsActive stays true after a
            // previous successful collect.
            if (dto != null)
            {
                InfoModel = _hiddenObjectsDataConverter.ToInfoModel(dto);
                RoundModel = _hiddenObjectsDataConverter.ToRoundModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
