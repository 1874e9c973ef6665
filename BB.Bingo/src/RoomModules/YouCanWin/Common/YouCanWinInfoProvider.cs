/*
 * Collects this module's per-room settings from the city module data and reports whether the
 * module is active. It also holds the config that the controller loads later. Each Collect call
 * replaces the previous InfoModel, and IsActive follows it.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.YouCanWin.Common
{
    internal class YouCanWinInfoProvider : IYouCanWinInfoProvider, IModuleCollector
    {
        private readonly IYouCanWinDataConverter _youCanWinDataConverter;

        public YouCanWinInfoProvider(IYouCanWinDataConverter youCanWinDataConverter)
        {
            _youCanWinDataConverter = youCanWinDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string Id => "you_can_win";
        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// Reading SkinName while the module is inactive throws, since InfoModel is then null.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public YouCanWinInfoModel InfoModel { get; private set; }
        /// <summary>
        /// Stays null until the module controller sets it after loading the config.
        /// </summary>
        public YouCanWinConfig Config { get; set; }
        
        public CollectResult Collect(CityModuleDto data)
        {
            InfoModel = _youCanWinDataConverter.ToInfoModel(data.you_can_win);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
