/*
 * Resolves asset paths for the quests screen view, for a tile view per tile asset model, and for
 * the error popup.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal interface IQuestsScreenPathResolver
    {
        string GetQuestsScreenViewPath();
        string GetTileViewPath(QuestTileAssetModel tileAssetModel);
        string GetDataLoadingErrorPopupPath();
    }
}
