/*
 * Search popup view for teams. It wires the search editor, the go and clear buttons and a
 * scrollable table, and turns user actions into events for whatever drives the popup. The table
 * builds a team row for each TeamInfoModel and a load-more row for each
 * FindTeamLoadMoreTemplateModel. The popup registers itself as observer of every row, so row
 * clicks come back out as TeamButtonClicked and LoadMoreClicked. Result states, validation states,
 * the search text and the data model are all set from outside through the public members.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Find.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.Find.Views
{
    internal class FindTeamPopup : Popup<TeamNavigationModel>, IFindTeamPopup, IFindTeamPopupObserver
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action LoadMoreClicked = () => { };

        public event Action GoClicked = () => { };

        public event Action TextCleared = () => { };

        public event Action<IFindTeamTemplate, TeamActionType, TeamInfoModel> TeamButtonClicked = (template, action, model) => { };

        private readonly TableNode _friendsTable;
        private readonly TextLineEditorNode _search;
        private readonly IControlComponentHolder _findResultStates;
        private readonly IControlComponentHolder _validationMessageStates;
        private readonly IControlComponentHolder _searchPanelStates;
        private readonly ScrollTableItemComponent _scrollTableItemComponent;
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly Config _config;

        public FindTeamPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, AbstractTouchTranslator touchTranslator, ITeamsViewFactory teamsViewFactory)
            : base(rootNode, contentManager)
        {
            _teamsViewFactory = teamsViewFactory;
            // Config fields come from "find_team_popup". The character filter and max length are
            // applied to the editor here. The min length is only displayed and exposed; this class
            // does not enforce it.
            _config = LoadConfig<Config>("find_team_popup");

            _findResultStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("list_notification_states");

            _search = rootNode.FindByIdAndVerify<TextLineEditorNode>("editor_node");
            _search.EditableText.TextChanged += OnTextChanged;
            _search.EventFilters.Add(new TeamTextInputFilter(_config.CharactersFilter, _search));
            _search.AddHideInputBehavior(touchTranslator);
            _search.EditableText.MaxLength = _config.SearchMaxLength;

            AbstractTextRendererNode searchInfoMessage = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("search_message_bar_txt");
            // The message bar shows the configured minimum length as a plain number; for example,
            // 3 becomes "3".
            searchInfoMessage.SetText(_config.SearchMinLength.ToString());
            _validationMessageStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("search_message_bar");

            var container = rootNode.FindByIdAndVerify<ContainerNode>("table_container");
            var scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            var scrollBarContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");

            scrollBar.Style = ScrollBarStyle.TopRight;
            scrollBar.HideBehavior = new BB.UI.ScrollBehavior.VisibilityScrollBarHideBehavior(scrollBarContainer);

            // The table is sized to the container's bounds, shares the popup's scroll bar, and
            // keeps fixed row and column sizes.
            _friendsTable = new TableNode(Game)
            {
                ViewportSize = container.BoundingRect.Size(),
                VerticalBar = scrollBar,
                DefaultRowResizeMode = ResizeMode.FixedSize,
                DefaultColumnResizeMode = ResizeMode.FixedSize
            };

            // Each row object's type selects its template: TeamInfoModel rows get FindTeamTemplate
            // and load-more rows get FindTeamLoadMoreTemplate. Both are created through the
            // factory callbacks below.
            _friendsTable.Binding = new TableNodeBindingBuilder()
                .Add<TeamInfoModel, FindTeamTemplate>(CreateTemplate, 1)
                .Add<FindTeamLoadMoreTemplateModel, FindTeamLoadMoreTemplate>(CreateLoadMoreTemplate, 1)
                .Build();

            container.AddChild(_friendsTable);
            container.AddOwnership(_friendsTable);

            var goButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("go_search_btn");
            goButton.Clicked += () => GoClicked();
            goButton.AddEnterKeyHandler();

            var crossButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("cross_search_btn");
            // Clearing only empties the text. Switching back to the go-button state and raising
            // TextCleared are handled in OnTextChanged once the change is reported.
            crossButton.Clicked += () => _search.EditableText.Text = string.Empty;

            _searchPanelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("go_btn");

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));

            IgnoreBackButton();

            // It takes the finished table, so it is created last.
            _scrollTableItemComponent = new ScrollTableItemComponent(_friendsTable, rootNode);
        }

        /// <summary>
        /// The getter casts the table's data model. A model of another type set on the table
        /// directly throws InvalidCastException; null passes through unchanged.
        /// </summary>
        public FindTeamDataModel TeamDataModel
        {
            get => (FindTeamDataModel)_friendsTable.DataModel;
            set => _friendsTable.DataModel = value;
        }

        public string SearchText
        {
            get => _search.EditableText.Text;
            set => _search.EditableText.Text = value;
        }

        public int SearchMinLength => _config.SearchMinLength;

        public void ShowNoResult()
        {
            _findResultStates.ToState("no_results");
        }

        public void ShowNoTeams()
        {
            _findResultStates.ToState("no_teams");
        }

        public void ShowTeams()
        {
            _findResultStates.ToState("default");
        }

        public void ShowValidationMessage()
        {
            _validationMessageStates.ToState("show");
        }

        public void HideValidationMessage()
        {
            _validationMessageStates.ToState("hide");
        }

        public void ResetContentOffset()
        {
            _friendsTable.ContentOffset = Vector2D.Zero;
        }

        /// <summary>
        /// Delegates to the scroll component, which works on the same table that holds the rows.
        /// </summary>
        public Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token)
        {
            return _scrollTableItemComponent.ScrollToAsync(template, token);
        }

        public IDisposable DisableScroll()
        {
            return _scrollTableItemComponent.DisableScroll();
        }

        public void OnTeamButtonClicked(IFindTeamTemplate template, TeamActionType actionType, TeamInfoModel infoModel)
        {
            TeamButtonClicked(template, actionType, infoModel);
        }

        public void OnLoadMoreClicked()
        {
            LoadMoreClicked();
        }

        /// <summary>
        /// Null or empty text shows only the go button and raises TextCleared. Any other text shows
        /// both buttons; for example, typing "a" switches to "two_btns".
        /// </summary>
        private void OnTextChanged(string text)
        {
            if (string.IsNullOrEmpty(text) == true)
            {
                _searchPanelStates.ToState("go_btn");
                TextCleared();
                return;
            }

            _searchPanelStates.ToState("two_btns");
        }

        /// <summary>
        /// Both factory callbacks set this popup as observer before returning, so clicks in any
        /// created row reach OnTeamButtonClicked or OnLoadMoreClicked.
        /// </summary>
        private IFindTeamTemplate CreateTemplate()
        {
            IFindTeamTemplate template = _teamsViewFactory.CreateFindTeamTemplate();
            template.SetObserver(this);
            return template;
        }

        private IScrollItem CreateLoadMoreTemplate()
        {
            IFindTeamLoadMoreTemplate template = _teamsViewFactory.CreateLoadMoreTemplate();
            template.SetObserver(this);
            return template;
        }

        private sealed class Config
        {
            public int SearchMinLength;
            public int SearchMaxLength;
            public string CharactersFilter;
        }
    }
}
