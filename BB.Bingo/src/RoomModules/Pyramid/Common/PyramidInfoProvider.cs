/*
 * Turns the pyramid part of a city module payload into models kept for the room. Info is built
 * once, round data is rebuilt on every collect, and minigame data is set on later collects. The
 * module reports active once the info model exists, and SkinName needs that.
 */
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal class PyramidInfoProvider : IModuleCollector, IPyramidInfoProvider
    {
        public bool IsActive => InfoModel != null;
        public string SkinName => InfoModel.SkinName;
        public string Id => "pyramid"; 
        public ModuleType Type => ModuleType.PlugIn;
        public PyramidInfoModel InfoModel { get; private set; }
        public PyramidRoundModel RoundModel { get; private set; }
        public PyramidMinigameModel MiniGameModel { get; private set; }
        public CollectResult Collect(CityModuleDto dto)
        {
            if (dto.pyramid != null)
            {
                // Only the first payload with pyramid data builds InfoModel. After that, each
                // payload replaces MiniGameModel, setting it to null when the nested pyramid block
                // is absent.
                if (InfoModel == null)
                    InfoModel = PyramidDataConverter.ToInfoModel(dto.pyramid);
                else
                    MiniGameModel = dto.pyramid.pyramid != null ? PyramidDataConverter.ToMiniGameModel(dto.pyramid.pyramid) : null;

                RoundModel = PyramidDataConverter.ToRoundModel(dto.pyramid);
            }
         
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
