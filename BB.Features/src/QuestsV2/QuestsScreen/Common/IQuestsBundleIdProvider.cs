/*
 * Provides the required resource bundle ids and the bundle for a given tile asset model.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal interface IQuestsBundleIdProvider
    {
        string[] GetRequiredResourcesBundleIds();
        string GetTileBundle(QuestTileAssetModel tileAssetModel);
    }
}
