/*
 * Runs a multi-page team create/edit popup by binding named buttons in the scene tree to public
 * events; the view only raises those events and never changes pages on its own. Two page
 * containers take turns as current and next: each page move swaps them and flips an inversion flag
 * that picks which pair of transition states the "pages" holder plays. Setup decides whether the
 * create or the save button acts as the submit button, so it should run before the show and
 * disable methods. Enter-key filters on the next and create buttons are attached at construction
 * and can be suspended through BlockEnterKey. A touch listener on the input manager raises the
 * next-page event and is removed on dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.TeamManagement.Components;
using BB.Features.Teams.TeamManagement.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.TeamManagement.Views
{
    class TeamManagementPopup : BB.Assets.Popup<TeamNavigationModel>, ITeamManagementPopup
    {
        readonly InputManager _inputManager;
        readonly IControlComponentHolder _pageStates;
        readonly AbstractButtonNode _nextButton;
        readonly AbstractButtonNode _backButton;
        readonly AbstractButtonNode _createButton;
        readonly AbstractButtonNode _saveButton;
        readonly IControlComponentHolder _titleStates;
        readonly AbstractButtonNode[] _buttons;
        readonly TeamCostComponent _costComponent;
        /// <summary>
        /// Set only by Setup; until then it is false, so SubmitButtonToState drives the save
        /// button.
        /// </summary>
        bool _isNew;
        /// <summary>
        /// Starts true so the first SwapNodes flips it to false and the first forward move plays
        /// "next"; it toggles on every swap and so tracks which of the two containers is on screen.
        /// </summary>
        bool _inverted = true;
        /// <summary>
        /// Handle for the Enter-key filters now attached; it is replaced each time a BlockEnterKey
        /// token is disposed.
        /// </summary>
        IDisposable _buttonFilters;

        public event Action OnNextPageClicked = () => { };
        public event Action OnPreviousPageClicked = () => { };
        public event Action<TeamManagementPage> OnPageButtonClicked = (a) => { };
        public event Action OnCreateTeamButtonClicked = () => { };
        public event Action OnSaveTeamButtonClicked = () => { };

        public TeamManagementPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            // The next button gets no Clicked subscription; touches on it are picked up in
            // OnPropagatingEvent instead.
            _nextButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("next_btn");
            _backButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn");
            _backButton.Clicked += () => OnPreviousPageClicked();
            _createButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("create_team_btn");
            _createButton.Clicked += () => OnCreateTeamButtonClicked();
            _saveButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("save_btn");
            _saveButton.Clicked += () => OnSaveTeamButtonClicked();
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("title");
            // Must come after _nextButton and _createButton are assigned, because AddButtonFilters
            // attaches filters to both.
            _buttonFilters = AddButtonFilters();

            var page1Button = rootNode.FindByIdAndVerify<AbstractButtonNode>("page_1_btn");
            page1Button.Clicked += () => OnPageButtonClicked(TeamManagementPage.Profile);

            var page2Button = rootNode.FindByIdAndVerify<AbstractButtonNode>("page_2_btn");
            page2Button.Clicked += () => OnPageButtonClicked(TeamManagementPage.Logo);

            var page3Button = rootNode.FindByIdAndVerify<AbstractButtonNode>("page_3_btn");
            page3Button.Clicked += () => OnPageButtonClicked(TeamManagementPage.Settings);
            
            // Order matches the page buttons, so index 0, 1 and 2 correspond to Profile, Logo and
            // Settings.
            PagesButtons = new CreateTeamPageButtonComponent[]
            {
                new CreateTeamPageButtonComponent(page1Button),
                new CreateTeamPageButtonComponent(page2Button),
                new CreateTeamPageButtonComponent(page3Button)
            };
            

            // These six buttons are the ones BlockNavigationButtons toggles; the save and close
            // buttons are not among them.
            _buttons = new[] { page1Button, page2Button, page3Button, _nextButton, _backButton, _createButton };

            // page_0 starts as the current page and page_1 as the next page; SwapNodes exchanges
            // them on every page move.
            CurrentPage = rootNode.FindByIdAndVerify<ContainerNode>("page_0");
            NextPage = rootNode.FindByIdAndVerify<ContainerNode>("page_1");
            _pageStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pages");
            
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
            _costComponent = new TeamCostComponent(rootNode);
            // Sees every propagating event; OnDispose removes this handler.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
        }
        
        /// <summary>
        /// Raises OnNextPageClicked and accepts the event for a touch inside the next button, but
        /// only while the button is neither disabled nor blocked by BlockNavigationButtons.
        /// </summary>
        void OnPropagatingEvent(Event e)
        {
            if (e is Monosyne.Events.TouchEvent te)
            {
                if (!_nextButton.Disabled && !_nextButton.BlockEvents && _nextButton.IsInPoint(te.Touch.Location))
                {
                    OnNextPageClicked();
                    e.Accept();
                }
            }
        }
        
        public ContainerNode CurrentPage { get; private set; }
        public ContainerNode NextPage { get; private set; }
        public IReadOnlyList<ICreateTeamPageButtonComponent> PagesButtons { get; }

        /// <summary>
        /// The swap happens before the transition starts, so CurrentPage already refers to the
        /// incoming page. The returned task is the one ToStateAsync returns.
        /// </summary>
        public Task NextPageAsync()
        {
            SwapNodes();
            // Example: the first call after construction flips _inverted to false and plays
            // "next"; a second call flips it back to true and plays "next_inverted".
            return _pageStates.ToStateAsync(_inverted ? "next_inverted" : "next");
        }

        /// <summary>
        /// Example: after one NextPageAsync (_inverted false), this flips the flag to true, plays
        /// "prev_inverted" and makes page_0 current again.
        /// </summary>
        public Task PreviousPageAsync()
        {
            SwapNodes();
            return _pageStates.ToStateAsync(_inverted ? "prev_inverted" : "prev");
        }

        public void Setup(bool isNewTeam, TeamCostModel cost)
        {
            _isNew = isNewTeam;
            _titleStates.ToState(_isNew ? "create" : "edit");
            _costComponent.SetupCost(cost);
        }

        public void HideBackButton()
        {
            _backButton.ToState("none");
        }

        public void ShowBackButton()
        {
            _backButton.ToState("up");
        }

        /// <summary>
        /// This method and the three below always put the next button and the submit button in
        /// opposite states, so only one of them is in "up" or "disabled" at a time.
        /// </summary>
        public void ShowNextButton()
        {
            _nextButton.ToState("up");
            SubmitButtonToState("none");
        }

        public void DisableNextButton()
        {
            _nextButton.ToState("disabled");
            SubmitButtonToState("none");
        }

        public void ShowSubmitButton()
        {
            _nextButton.ToState("none");
            SubmitButtonToState("up");
        }
        
        /// <summary>
        /// Goes through SubmitButtonToState, so when editing an existing team it disables the save
        /// button.
        /// </summary>
        public void DisableCreateButton()
        {
            _nextButton.ToState("none");
            SubmitButtonToState("disabled");
        }
        
        /// <summary>
        /// Removes the Enter filters right away; disposing the returned token attaches a fresh
        /// pair.
        /// </summary>
        public IDisposable BlockEnterKey()
        {
            _buttonFilters.Dispose();
            return new DisposableSource(() => _buttonFilters = AddButtonFilters());
        }
        
        /// <summary>
        /// Disposing the returned token sets BlockEvents back to false on all six buttons, whatever
        /// each button held before.
        /// </summary>
        public IDisposable BlockNavigationButtons()
        {
            _buttons.ForEach(b => b.BlockEvents = true);
            
            return new DisposableSource(() => _buttons.ForEach(b => b.BlockEvents = false));
        }

        /// <summary>
        /// Unsubscribes so the input manager stops calling into this popup after it is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            base.OnDispose();
        }
        
        /// <summary>
        /// Joins the two filter handles into one, so BlockEnterKey can remove both with a single
        /// Dispose.
        /// </summary>
        IDisposable AddButtonFilters()
        {
            var nextButtonFilterDisposable = AddEnterKeyFilter(_nextButton);
            var createButtonFilterDisposable = AddEnterKeyFilter(_createButton);
            return new DisposableSource(() =>
            {
                nextButtonFilterDisposable.Dispose();
                createButtonFilterDisposable.Dispose();
            });
        }

        void SwapNodes()
        {
            var old = NextPage;
            NextPage = CurrentPage;
            CurrentPage = old;
            _inverted = !_inverted;
        }

        /// <summary>
        /// Sends the state to the create button for a new team and to the save button otherwise.
        /// </summary>
        void SubmitButtonToState(string state)
        {
            if (_isNew)
            {
                _createButton.ToState(state);
                return;
            }
            _saveButton.ToState(state);
        }

        static IDisposable AddEnterKeyFilter(AbstractButtonNode button)
        {
            // Clicks the button on Enter release, and only while the button is not in the Disabled
            // widget state.
            var filter = new KeyEventFilter(e => e.KeyCode == Keys.Enter && e.State == KeyState.Up && button.WidgetState != WidgetState.Disabled, button.DoClick);
            button.EventFilters.Add(filter);
            // The token removes exactly this filter instance and leaves any other filters on the
            // button in place.
            return new DisposableSource(() => button.EventFilters.Remove(filter));
        }
    }
}
