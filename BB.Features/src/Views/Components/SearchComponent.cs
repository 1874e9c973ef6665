using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Views.Components
{
    /// <summary>
    /// Maps the search box to named control states: watermark, message bar, button layout and
    /// enabled/disabled.
    /// </summary>
    internal sealed class SearchComponent : ISearchComponent, IDisposable
    {
        private readonly AbstractButtonNode _cancelSearchButton;
        private readonly AbstractButtonNode _searchButton;
        private readonly TextLineEditorNode _searchText;

        private readonly IControlComponentHolder _messageControl;
        private readonly IControlComponentHolder _searchControl;
        private readonly IControlComponentHolder _searchButtonControl;
        private readonly IControlComponentHolder _watermarkControl;

        public SearchComponent(
            ControlNode rootControl,
            AbstractTouchTranslator touchTranslator)
        {
            _searchControl = rootControl;
            _messageControl = rootControl.FindByIdAndVerify<IControlComponentHolder>("search_message_bar");
            _searchButtonControl = rootControl.FindByIdAndVerify<IControlComponentHolder>("go_btn");
            _watermarkControl = rootControl.FindByIdAndVerify<IControlComponentHolder>("watermark");
            _cancelSearchButton = rootControl.FindByIdAndVerify<AbstractButtonNode>("cross_search_btn");
            _searchButton = rootControl.FindByIdAndVerify<AbstractButtonNode>("go_search_btn");
            _searchText = rootControl.FindByIdAndVerify<TextLineEditorNode>("editor_node");

            // Soft input hides on touches passed through the given translator.
            _searchText.AddHideInputBehavior(touchTranslator);

            _searchText.EditableText.TextChanged += OnSearchTextChanged;
            _searchButton.Clicked += OnSearchButtonClicked;
            _cancelSearchButton.Clicked += OnCancelSearchClicked;

            // The Enter key activates the search button, which raises SearchClicked.
            _searchButton.AddEnterKeyHandler();
        }

        public string SearchText => _searchText.EditableText.Text;

        public void ClearSearchText()
        {
            // Leads to TextChanged as well, which resets the watermark to the prompt.
            _searchText.EditableText.SetText(string.Empty);
        }

        public void HideSoftInput()
        {
            _searchText.Game.Platform.SoftInput.Hide();
        }

        public void ShowSearchLimitation()
        {
            _messageControl.ToState("show");
        }

        public void HideSearchLimitation()
        {
            // A bar still in its "default" state was never shown, so playing "hide" is skipped.
            if (_messageControl.InState("default"))
            {
                return;
            }
            _messageControl.ToState("hide");
        }

        public void DisableSearch()
        {
            _searchControl.ToState("disable");
            _searchText.BlockEvents = true;
        }

        /// <summary>
        /// Disposing the result re-enables search, which also clears Hidden set by
        /// SetNothingToSearch.
        /// </summary>
        public IDisposable DisableSearchComponent()
        {
            DisableSearch();
            return new Core.Utils.Disposable(EnableSearch);
        }

        public void SetNothingToSearch()
        {
            _watermarkControl.ToState("no_friends");
            _searchText.Hidden = true;
        }

        public void EnableSearch()
        {
            _searchControl.ToState("enable");
            _searchText.BlockEvents = false;
            // The prompt is restored only for empty text so typed text is never covered.
            if (SearchText.Length == 0)
            {
                _watermarkControl.ToState("input_prompt");
            }

            _searchText.Hidden = false;
        }

        public void SetRemoteSearch()
        {
            _searchButtonControl.ToState("two_btns");
        }

        public void SetLocalSearch()
        {
            _searchButtonControl.ToState("cross_btn");
        }

        public void HideSearchButton()
        {
            _searchButtonControl.ToState("default");
        }

        public void ShowSearchButton()
        {
            _searchButtonControl.ToState("go_btn");
        }

        public void EnableSearchButton()
        {
            _searchButton.ToState("up");
        }

        public void DisableSearchButton()
        {
            _searchButton.ToState("disabled");
        }

        public event System.Action SearchClicked = delegate { };
        public event System.Action CancelSearchClicked = delegate { };
        public event System.Action<string> SearchTextChanged = delegate { };

        public void Dispose()
        {
            _searchText.EditableText.TextChanged -= OnSearchTextChanged;
            _searchButton.Clicked -= OnSearchButtonClicked;
            _cancelSearchButton.Clicked -= OnCancelSearchClicked;
        }

        private void OnCancelSearchClicked()
        {
            CancelSearchClicked();
        }

        private void OnSearchButtonClicked()
        {
            SearchClicked();
        }

        private void OnSearchTextChanged(string text)
        {
            // The watermark shows only while the text is empty.
            _watermarkControl.ToState(text.Length == 0 ? "input_prompt" : "disabled");
            SearchTextChanged(text);
        }
    }
}
