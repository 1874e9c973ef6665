/*
 * Reads the bee entry from a city modules DTO and turns it into an info model and a mini-game
 * model through the injected converter. The module counts as active once an info model exists.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Bee.Common
{
    internal class BeeInfoProvider : IBeeInfoProvider, IModuleCollector
    {
        private readonly IBeeDataConverter _beeDataConverter;

        public BeeInfoProvider(IBeeDataConverter beeDataConverter)
        {
            _beeDataConverter = beeDataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Dereferences InfoModel directly, so check IsActive before reading this.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "bingo_bee";

        public ModuleType Type => ModuleType.PlugIn;

        public BeeInfoModel InfoModel { get; private set; }

        public BeeConfig Config { get; set; }

        public BeeMiniGameModel MiniGameModel { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.bingo_bee;
            // With no bee entry, earlier models are kept, so IsActive can stay true from a
            // previous Collect.
            if (dto != null)
            {
                InfoModel = _beeDataConverter.ToInfoModel(dto);
                MiniGameModel = _beeDataConverter.ToMiniGameModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
