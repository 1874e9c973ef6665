/*
 * Collects the ball caller entry from the city modules DTO and keeps the converted info model,
 * whose presence marks the module active; the Config slot is filled later by the module
 * controller's load step.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.BallCaller.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal class BallCallerInfoProvider : IBallCallerInfoProvider, IModuleCollector
    {
        private readonly IBallCallerDataConverter _ballCallerDataConverter;

        public BallCallerInfoProvider(IBallCallerDataConverter ballCallerDataConverter)
        {
            _ballCallerDataConverter = ballCallerDataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Throws when no info model has been collected, so read it only while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "ball_caller";

        public ModuleType Type => ModuleType.PlugIn;

        public BallCallerInfoModel InfoModel { get; private set; }

        public BallCallerConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            // A missing entry leaves any earlier model in place rather than clearing it.
            if (modulesDto.ball_caller != null)
            {
                InfoModel = _ballCallerDataConverter.ToInfoModel(modulesDto.ball_caller);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
