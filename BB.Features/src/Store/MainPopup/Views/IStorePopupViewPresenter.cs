/*
 * Presenter for the store popup, with async initialization and a DeInitialize counterpart. It
 * shows content for a store model and tab model, with or without an entering animation, and can
 * show a tab's title or a dummy for a tab.
 */
using BB.Features.Store.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup.Views
{
    internal interface IStorePopupViewPresenter
    {
        Task InitializeAsync(CancellationToken token);
        void DeInitialize();
        Task ShowContentAsync(StoreModel storeModel, StoreTabModel storeTabModel, bool withEnteringAnimation, CancellationToken token);
        void ShowTitle(StoreTabModel storeTabModel);
        void ShowDummy(StoreTab tab);
    }
}
