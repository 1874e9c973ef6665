/*
 * Holds the Pick Pack module state taken from the city module payload. Collect reads the pick_pack
 * entry and, when it is present, converts it through the injected converter into InfoModel and
 * RoundModel. Other classes then read these models, the skin name and IsActive from this shared
 * provider.
 */
using Monosyne.Core;
using BB.Controllers;
using JetBrains.Annotations;
using BB.Bingo.RoomModules.PickPack.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.PickPack.Common
{
    [UsedImplicitly]
    internal class PickPackInfoProvider : IPickPackInfoProvider, IModuleInfoProvider, ISkinInfoProvider, IModuleCollector
    {
        private readonly IPickPackDataConverter _pickPackDataConverter;

        public PickPackInfoProvider(IPickPackDataConverter pickPackDataConverter)
        {
            _pickPackDataConverter = pickPackDataConverter;
        }

        public bool IsActive => InfoModel != null;

        public string SkinName => InfoModel.ThemeName;

        public string Id => "pick_pack";

        public ModuleType Type => ModuleType.PlugIn;

        public PickPackInfoModel InfoModel { get; private set; }

        public PickPackRoundModel RoundModel { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            PickPackDto dto = modulesDto.pick_pack;
            // A missing entry leaves both models unchanged, so IsActive keeps its previous value;
            // it is false until the first payload that carries pick_pack.
            if (dto != null)
            {
                InfoModel = _pickPackDataConverter.ToInfoModel(dto);
                RoundModel = _pickPackDataConverter.ToRoundModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
