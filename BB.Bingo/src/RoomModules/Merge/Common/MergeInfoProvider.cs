/*
 * Reads the bingo_merge section of city module data and reports whether the merge module is
 * active. Collect converts that section into InfoModel when it is present. IsActive and SkinName
 * are then derived from InfoModel.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Merge.Common.Models;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergeInfoProvider : IMergeInfoProvider, IModuleCollector
    {
        private readonly IMergeDataConverter _mergeDataConverter;

        public MergeInfoProvider(IMergeDataConverter mergeDataConverter)
        {
            _mergeDataConverter = mergeDataConverter;
        }

        /// <summary>
        /// True once any Collect call has found merge data. A later call without that data leaves
        /// the earlier model in place.
        /// </summary>
        public bool IsActive => InfoModel != null;

        public string Id => "bingo_merge";
        public ModuleType Type => ModuleType.PlugIn;

        public string SkinName => InfoModel.SkinName;
        public MergeInfoModel InfoModel { get; private set; }
        public MergeConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto data)
        {
            var mergeData = data.bingo_merge;
            if (mergeData != null)
                InfoModel = _mergeDataConverter.ToInfoModel(mergeData);
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
