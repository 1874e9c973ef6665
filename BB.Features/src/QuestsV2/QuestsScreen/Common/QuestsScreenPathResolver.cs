/*
 * Builds the resource bundle ids and asset paths for the quests screen, its tiles and its error
 * popup from fixed path segments. The screen bundle depends on the panel skin held by the shared
 * screen context, so the context's view config must be set before any screen path or required
 * bundle id is requested. Tile paths combine a folder chosen by tile type with the tile's own
 * skin. Every view path appends a fixed object name to its bundle.
 */
using System;
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal class QuestsScreenPathResolver : IQuestsScreenPathResolver, IQuestsBundleIdProvider
    {
        private const string QuestsScreenPathFormat = "dynamic/features/quests";
        private const string QuestsScreenPopupPathFormat = "dynamic/features/quests/popup";
        private const string QuestsErrorPopupPathFormat = "dynamic/features/quests/error_popup/default";
        private const string TilesPathFormat = "dynamic/features/quests/tiles";
        
        /// <summary>
        /// Folder names carry their leading slash so they can be appended directly after
        /// TilesPathFormat.
        /// </summary>
        private const string DailyTileFolderName = "/daily";
        private const string MonthlyTileFolderName = "/monthly";
        private const string PromoTileFolderName = "/promo";
        private const string DefaultTileSkin = "default";
        
        private const string TileName = "scene.object";
        private const string QuestsScreenName = "scene.object";
        private const string QuestsErrorPopupName = "scene.object";
        
        private readonly IQuestsScreenContext _questsScreenContext;
        
        public QuestsScreenPathResolver(IQuestsScreenContext questsScreenContext)
        {
            _questsScreenContext = questsScreenContext;
        }

        /// <summary>
        /// Only the screen view bundle is listed as required; tile bundles depend on each tile's
        /// type and skin.
        /// </summary>
        public string[] GetRequiredResourcesBundleIds()
        {
            return new[] { GetQuestsScreenViewBundle() };
        }
        
        /// <summary>
        /// Example: a Monthly tile with skin "gold" gives
        /// "dynamic/features/quests/tiles/monthly/gold", and a null skin gives
        /// "dynamic/features/quests/tiles/monthly/default".
        /// </summary>
        public string GetTileBundle(QuestTileAssetModel tileAssetModel)
        {
            object tileFolderName = GetTileFolderByTileType(tileAssetModel.TileType);
            return $"{TilesPathFormat}{tileFolderName}/{tileAssetModel.Skin ?? DefaultTileSkin}";
        }

        public string GetQuestsScreenViewPath()
        {
            return GetQuestsScreenViewBundle() + $"/{QuestsScreenName}";
        }
        
        public string GetTileViewPath(QuestTileAssetModel tileAssetModel)
        {
            return GetTileBundle(tileAssetModel) + $"/{TileName}";
        }

        public string GetDataLoadingErrorPopupPath()
        {
            return QuestsErrorPopupPathFormat + $"/{QuestsErrorPopupName}";
        }

        /// <summary>
        /// Maps Daily, Monthly and Promo to their folder names; any other tile type throws
        /// ArgumentOutOfRangeException instead of producing a path.
        /// </summary>
        private static object GetTileFolderByTileType(QuestsScreenTileType tileType)
        {
            switch (tileType)
            {
                case QuestsScreenTileType.Daily: return DailyTileFolderName;
                case QuestsScreenTileType.Monthly: return MonthlyTileFolderName;
                case QuestsScreenTileType.Promo: return PromoTileFolderName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tileType), tileType, null);
            }
        }
        
        /// <summary>
        /// Example: panel skin "blue" gives "dynamic/features/quests/popup/blue", and the screen
        /// view path then adds "/scene.object".
        /// </summary>
        private string GetQuestsScreenViewBundle()
        {
            return QuestsScreenPopupPathFormat + "/" + _questsScreenContext.PanelSkin;
        }
    }
}
