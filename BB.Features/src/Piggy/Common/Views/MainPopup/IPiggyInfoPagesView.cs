/*
 * Content view and disposable owner with a read-only page list, AddPage and ShowNextPage.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Collections.Generic;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    public interface IPiggyInfoPagesView : IContentView, IDisposableOwner
    {
        IReadOnlyList<IPiggyInfoPageView> Pages { get; }
        void AddPage(IPiggyInfoPageView page);

        void ShowNextPage();
    }
}
