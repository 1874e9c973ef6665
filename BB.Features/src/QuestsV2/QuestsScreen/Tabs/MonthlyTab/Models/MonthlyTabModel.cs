/*
 * Holds the monthly tab's tile models as an array. Also defines the monthly tile model, which only
 * passes its id and asset model to the base quest tile model.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.MonthlyTab.Models
{
    /// <summary>
    /// MonthlyTabModel class.
    /// Contains the tile models of the Monthly Tab.
    /// </summary>
    public class MonthlyTabModel
    {
        /// <summary>
        /// The array passed to the constructor, stored as given.
        /// </summary>
        public readonly MonthlyTileModel[] MonthlyTileModels;

        public MonthlyTabModel(MonthlyTileModel[] monthlyTileModels)
        {
            MonthlyTileModels = monthlyTileModels;
        }
    }

    public class MonthlyTileModel : QuestTileModel
    {
        public MonthlyTileModel(string id, QuestTileAssetModel assetModel) : base(id, assetModel)
        {
            
        }
    }
}
