using System;

namespace BB.Features.Views.Components
{
    public interface ISearchComponent : IDisposable
    {
        event Action<string> SearchTextChanged;
        event Action SearchClicked;
        event Action CancelSearchClicked;

        string SearchText { get; }

        void HideSoftInput();

        void ClearSearchText();

        void ShowSearchLimitation();

        void HideSearchLimitation();

        void DisableSearch();

        /// <summary>
        /// Search stays disabled until the returned handle is disposed, as an alternative to
        /// pairing DisableSearch with EnableSearch.
        /// </summary>
        IDisposable DisableSearchComponent();

        void EnableSearch();

        void SetRemoteSearch();

        void HideSearchButton();

        void EnableSearchButton();

        void DisableSearchButton();

        void SetLocalSearch();

        void ShowSearchButton();

        void SetNothingToSearch();
    }
}
