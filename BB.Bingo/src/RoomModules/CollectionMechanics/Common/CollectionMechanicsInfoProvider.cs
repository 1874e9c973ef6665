/*
 * Module collector for the "collections" plug-in. Collect converts the city's collections DTO into
 * info and summary models and reports whether the module is active. Active just means InfoModel
 * has been set. A city without collections data leaves both models as they were, so the result
 * reflects any earlier successful collect.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
    internal class CollectionMechanicsInfoProvider : ICollectionMechanicsInfoProvider, IModuleCollector
    {
        private readonly ICollectionMechanicsDataConverter _collectionMechanicsDataConverter;
        
        public bool IsActive => InfoModel != null;
        public string Id => "collections";
        public ModuleType Type => ModuleType.PlugIn;
        /// <summary>
        /// Valid only while IsActive, since it reads InfoModel directly.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        
        public CollectionMechanicsInfoModel InfoModel { get; private set; }
        public CollectionMechanicsSummaryModel SummaryModel { get; private set; }
        
        public CollectionMechanicsConfig Config { get; set; }

        public CollectionMechanicsInfoProvider(
            ICollectionMechanicsDataConverter collectionMechanicsDataConverter)
        {
            _collectionMechanicsDataConverter = collectionMechanicsDataConverter;
        }
        
        public CollectResult Collect(CityModuleDto data)
        {
            CollectionMechanicsDto collections = data.collections;

            if (collections != null)
            {
                InfoModel = _collectionMechanicsDataConverter.ToInfoModel(collections);
                SummaryModel = _collectionMechanicsDataConverter.ToSummaryModel(collections);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
