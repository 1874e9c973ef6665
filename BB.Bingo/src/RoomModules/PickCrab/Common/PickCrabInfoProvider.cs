/*
 * Collects the PickCrab part of the module DTO into info and round models and reports whether the
 * module is active. Each collect that finds PickCrab data replaces both models together. A collect
 * without that data keeps the previous models.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal class PickCrabInfoProvider : IPickCrabInfoProvider, IModuleCollector
    {
        private readonly IPickCrabDataConverter _pickCrabDataConverter;

        public PickCrabInfoProvider(IPickCrabDataConverter pickCrabDataConverter)
        {
            _pickCrabDataConverter = pickCrabDataConverter;
        }

        /// <summary>
        /// The module counts as active only once a collect has produced an info model.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public string SkinName => InfoModel.ThemeName;

        public string Id => "pick_crab";
        public ModuleType Type => ModuleType.PlugIn;

        public Models.PickCrabInfoModel InfoModel { get; private set; }
        
        public Models.PickCrabRoundModel RoundModel { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            if (modulesDto.pick_crab is { } pickCrabDto)
            {
                InfoModel = _pickCrabDataConverter.ToInfoModel(pickCrabDto);
                RoundModel = _pickCrabDataConverter.ToRoundModel(pickCrabDto);
            }
            
            // The result is returned even when no PickCrab data arrived, and it carries the
            // current active flag.
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
