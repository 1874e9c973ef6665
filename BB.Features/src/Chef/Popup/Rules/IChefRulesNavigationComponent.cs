/*
 * Rules navigation whose events carry a page or info id for open and close clicks, with awaitable
 * calls to open and close pages and to show and hide info.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Rules
{
    internal interface IChefRulesNavigationComponent
    {
        event Action<int> PageButtonClicked;

        event Action<int> ClosePageButtonClicked;

        event Action<int> InfoButtonClicked;

        event Action<int> CloseInfoButtonClicked;

        Task OpenPageAsync(int pageId);

        Task ClosePageAsync();

        Task ShowInfoAsync(int infoPopupId);

        Task HideInfoAsync(int infoPopupId);
    }
}
