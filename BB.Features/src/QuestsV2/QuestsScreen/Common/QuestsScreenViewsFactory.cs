/*
 * Creates the quests screen's views from paths supplied by the path resolver. The main screen and
 * each daily tile are created immediately through the UI factory. The data loading error popup is
 * instead wrapped in a deferred flow that loads it as a resource only when the flow runs its
 * factory function. Creating the screen view needs the screen context's panel skin to be set
 * first, because the resolver builds that path from it.
 */
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Common
{
    internal class QuestsScreenViewsFactory : IQuestsScreenViewsFactory
    {
        private readonly IQuestsScreenPathResolver _questsScreenPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        
        public QuestsScreenViewsFactory(
            IQuestsScreenPathResolver questsScreenPathResolver, 
            IUiFactory uiFactory, ICreateResourceCommand createResourceCommand)
        {
            _questsScreenPathResolver = questsScreenPathResolver;
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
        }
        
        public IQuestsScreenView CreateQuestScreenView()
        {
            string viewPath = _questsScreenPathResolver.GetQuestsScreenViewPath();
            return _uiFactory.Create<IQuestsScreenView>(viewPath, true);
        }

        public IDailyTileView CreateDailyTileView(QuestTileAssetModel tileAssetModel)
        {
            string viewPath = _questsScreenPathResolver.GetTileViewPath(tileAssetModel);
            // The tile path comes from the asset model's type and skin, so tiles with different
            // skins load different prefabs.
            IDailyTileView view = _uiFactory.Create<IDailyTileView>(viewPath, true);
            // The view id is copied from the asset model after creation; the path alone does not
            // carry it.
            view.ViewId = tileAssetModel.ViewId;
            return view;
        }
        
        /// <summary>
        /// The resource path is resolved now, but the popup is downloaded only when the flow
        /// invokes factoryFunc, with default download settings. The same token is passed to both
        /// the download and the flow.
        /// </summary>
        public ViewFactoryFlow<IQuestsDataLoadingErrorPopup> GetDataLoadingErrorPopupViewFactoryFlow(
            System.Threading.CancellationToken token)
        {
            string resourcePath = _questsScreenPathResolver.GetDataLoadingErrorPopupPath();
            return new ViewFactoryFlow<IQuestsDataLoadingErrorPopup>(
                factoryFunc: () => _createResourceCommand
                    .ExecuteAsync<IQuestsDataLoadingErrorPopup>(resourcePath, DownloadSettings.Default, token)
                    .AsInterfaceAsync<IQuestsDataLoadingErrorPopup>(),
                token: token,
                flowName: "Create quests popup for data loading error");
        }
    }
}
