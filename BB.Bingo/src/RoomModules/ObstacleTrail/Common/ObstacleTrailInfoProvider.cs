/*
 * Takes the obstacle-trail section of a city module payload, converts it into info, progress,
 * minigame and summary models in that order, and keeps them for the module to read. Collect always
 * returns a result with the fixed id and plug-in type. Activity is derived from whether info has
 * been set.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal class ObstacleTrailInfoProvider : IObstacleTrailInfoProvider, IModuleCollector
    {

        private readonly IObstacleTrailDataConverter _obstacleTrailDataConverter;

        public ObstacleTrailInfoProvider(IObstacleTrailDataConverter obstacleTrailDataConverter)
        {
            _obstacleTrailDataConverter = obstacleTrailDataConverter;
        }
        
        /// <summary>
        /// Stays true after a later Collect without a payload, because old models are kept.
        /// </summary>
        public bool IsActive => InfoModel != null;
        
        /// <summary>
        /// Throws NullReferenceException unless IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        
        public bool IsMiniGameActive => MiniGameModel != null;
        
        public string Id => "obstacle_trail";
        
        public ModuleType Type => ModuleType.PlugIn;

        public ObstacleTrailInfoModel InfoModel { get; private set; }
        
        public ObstacleTrailProgressModel ProgressModel { get; private set; }
        
        public ObstacleTrailMiniGameModel MiniGameModel { get; private set; }

        public ObstacleTrailSummaryModel SummaryModel { get; private set; }
        
        public ObstacleTrailConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            var obstacleTrailDto = data.obstacle_trail;
            
            // A missing section leaves the models untouched. If a conversion throws, the earlier
            // assignments already hold new data.
            if (obstacleTrailDto != null)
            {
                InfoModel = _obstacleTrailDataConverter.ToInfoModel(obstacleTrailDto);
                ProgressModel = _obstacleTrailDataConverter.ToProgressModel(obstacleTrailDto);
                MiniGameModel = _obstacleTrailDataConverter.ToMiniGameModel(obstacleTrailDto);
                SummaryModel = _obstacleTrailDataConverter.ToSummaryModel(obstacleTrailDto);
            }
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
