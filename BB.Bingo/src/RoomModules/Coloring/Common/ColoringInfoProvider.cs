/*
 * Keeps the active coloring's state, filled from the module DTO. Collect builds the info and round
 * models through the converter and pushes the item balance to the updater, then reports whether
 * coloring is active. Activity depends only on InfoModel being set. A later Collect whose DTO has
 * no coloring leaves the previous models untouched, so once active the provider stays active.
 * Config and the activation flag are set separately through SetConfig and MarkModuleAsActivated.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Features.Coloring.Common;
using BB.Features.Communication.Authentication.Dto;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.Coloring.Common
{
    /// <summary>
    /// Holds data related to active coloring.
    /// </summary>
    internal class ColoringInfoProvider : IColoringInfoProvider, IModuleCollector
    {
        private readonly IColoringDataConverter _coloringDataConverter;
        private readonly IColoringDataUpdater _coloringDataUpdater;
        
        public ColoringInfoProvider(IColoringDataConverter coloringDataConverter, IColoringDataUpdater coloringDataUpdater)
        {
            _coloringDataConverter = coloringDataConverter;
            _coloringDataUpdater = coloringDataUpdater;
        }
        
        /// <summary>
        /// True if coloring is active
        /// </summary>
        public bool IsActive => InfoModel != null;

        /// <summary>
        /// True once the module has been marked as activated
        /// </summary>
        public bool IsModuleActivated { get; private set; }

        /// <summary>
        /// Skin name
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        /// <summary>
        /// Coloring info model
        /// </summary>
        public ColoringInfoModel InfoModel { get; private set; }

        /// <summary>
        /// Coloring round model
        /// </summary>
        public ColoringRoundModel RoundModel { get; private set; }

        /// <summary>
        /// Coloring local config
        /// </summary>
        public ColoringConfig Config { get; private set; }

        /// <summary>
        /// Both values are reported back in every CollectResult.
        /// </summary>
        public string Id => "coloring";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto moduleDto)
        {
            var coloringDto = moduleDto.coloring;
            if (coloringDto != null)
            {
                // Both models are built from the same DTO, so info and round data always stay in
                // step.
                InfoModel = _coloringDataConverter.ToInfoModel(coloringDto);
                RoundModel = _coloringDataConverter.ToRoundModel(coloringDto);
                // The balance is pushed only after RoundModel is assigned, so the updater sees the
                // value from this DTO.
                _coloringDataUpdater.UpdateColoringItemBalance(RoundModel.ColoringItemBalance);
            }
            // Reports active even when this DTO had no coloring, as long as an earlier call set
            // InfoModel.
            return new CollectResult(Id, Type, IsActive);
        }
        
        public void SetConfig(ColoringConfig config)
        {
            Config = config;
        }

        public void MarkModuleAsActivated()
        {
            IsModuleActivated = true;
        }
    }
}
