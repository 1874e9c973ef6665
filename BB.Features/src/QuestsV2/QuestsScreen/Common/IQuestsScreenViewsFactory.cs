/*
 * Builds quests screen views: the screen itself, daily tiles from a tile asset model, and a view
 * factory flow for the error popup. Only the popup path takes a cancellation token.
 */
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal interface IQuestsScreenViewsFactory
    {
        IQuestsScreenView CreateQuestScreenView();
        IDailyTileView CreateDailyTileView(QuestTileAssetModel tileAssetModel);
        /// <summary>
        /// CancellationToken is fully qualified because System.Threading is not imported in this
        /// file.
        /// </summary>
        ViewFactoryFlow<IQuestsDataLoadingErrorPopup> GetDataLoadingErrorPopupViewFactoryFlow(
            System.Threading.CancellationToken token);
    }
}
