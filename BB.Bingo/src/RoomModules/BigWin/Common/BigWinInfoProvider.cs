/*
 * Collects the big-win part of the city modules payload into a single info model, then answers
 * per-mode badge queries from it. Collect must succeed before the query methods are used. Until a
 * payload carries both big_win and bff, InfoModel stays null, IsActive is false and the queries
 * fail on the null model.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.BigWin.Common.Models;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal class BigWinInfoProvider : IModuleCollector, IBigWinInfoProvider
    {
        private readonly IBigWinDataConverter _bigWinDataConverter;

        public BigWinInfoProvider(IBigWinDataConverter bigWinDataConverter)
        {
            _bigWinDataConverter = bigWinDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string SkinName => "big_win";
        public string Id => "big_win";
        public ModuleType Type => ModuleType.PlugIn;

        public BigWinInfoModel InfoModel { get; private set; }
        public BigWinConfig Config { get; set; }

        /// <summary>
        /// A payload that lacks either part leaves any previously collected model in place rather
        /// than clearing it. The returned result reflects whatever model is held after the call.
        /// </summary>
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var bigWinDto = modulesDto.big_win;
            var bffDto = modulesDto.bff;
            if (bigWinDto != null && bffDto != null)
            {
                InfoModel = _bigWinDataConverter.ToInfoModel(bigWinDto, bffDto);
            }
            return new CollectResult(Id, Type, IsActive);
        }

        /// <summary>
        /// First throws if no mode has this id.
        /// </summary>
        public IReadOnlyList<BigWinBundleModel> GetEnabledBadgesInfos(int modeId)
        {
            return GetModeInfo(modeId).BundleBigWins.Where(m => m.Enabled).ToList();
        }

        /// <summary>
        /// Index is the bundle's position within its mode. First throws InvalidOperationException
        /// when no bundle matches.
        /// </summary>
        public BigWinBundleModel GetBadgeInfo(int modeId, int index)
        {
            return GetModeInfo(modeId).BundleBigWins.First(x => x.Index == index);
        }

        private BigWinModeModel GetModeInfo(int modeId)
        {
            return InfoModel.Modes.First(x => x.ModeId == modeId);
        }
    }
}
