/*
 * Builds a paged tutorial from separate scene assets, two or five pages depending on which With
 * method runs, and moves between them with Back and Next. Two slot containers hold the pages:
 * before a slide the outgoing and incoming pages are put into the slots, a "next" or "prev"
 * state-machine event plays, and afterwards the target page alone is moved into slot 0. Each page
 * change also sends events to the Back and Next buttons and to every dot. _initialState and
 * _currentPage carry the state between button handlers, the animation and disposal.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Views.Generic;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using PackageAttributes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.GiftCenter.Tutorial.Views
{
    /// <summary>
    /// Paged tutorial popup: a 2-page or 5-page carousel with matching dots, Back and Next buttons.
    /// </summary>
    [SceneResource("external/features/gift_center/tutorial", "scene.object")]
    public class GiftCenterTutorialPopup : PopupWithFrame<Unit>, IGiftCenterTutorialPopup
    {
        /// <summary>
        /// Pair of state-machine actions that mark one carousel dot as current or disabled.
        /// </summary>
        private sealed class Dot
        {
            /// <summary>
            /// SetPage calls Enable on the dot whose array index equals the new page and Disable on
            /// every other dot, so each change touches all dots.
            /// </summary>
            public readonly System.Action Enable;
            
            public readonly System.Action Disable;

            public Dot(System.Action enable, System.Action disable)
            {
                Enable = enable;
                Disable = disable;
            }
        }
        
        /// <summary>
        /// SetPage compares the target index with this value to send Back its "dis" event instead
        /// of "up_1".
        /// </summary>
        private const int MinPageIndex = 0;

        /// <summary>
        /// These counts must match the dot arrays built alongside them (2 and 5 entries) and the
        /// "2_dots" and "5_dots" layouts sent to _pages_states.
        /// </summary>
        private const int PagesCountWithoutSocialFeatures = 2;
        
        private const int PagesCountWithSocialFeatures = 5;

        /// <summary>
        /// Pages and dots built for one variant; MaxPageIndex is the last valid page index.
        /// </summary>
        private sealed class InitialTutorialState
        {
            public readonly Dot[] Dots;
            
            /// <summary>
            /// Array position equals page number; ShowPageAnimation reads the old page at
            /// _currentPage and the new one at the target index.
            /// </summary>
            public readonly UiControl[] TutorialPages;
            
            /// <summary>
            /// Read by SetPage to pick Next's last-page state and by Next to decide between closing
            /// and advancing.
            /// </summary>
            public readonly int MaxPageIndex;
            
            public InitialTutorialState(UiControl[] tutorialPages, Dot[] dots)
            {
                TutorialPages = tutorialPages;
                Dots = dots;
                // Five pages give MaxPageIndex 4; two pages give 1.
                MaxPageIndex = tutorialPages.Length - 1;
            }
        }
        
        /// <summary>
        /// Creates the page controls in ConfigureInitialTutorialState; the same factory is also
        /// passed to the base popup.
        /// </summary>
        private readonly IUiFactory _uiFactory;
        private readonly ICommonSounds _commonSounds;

        /// <summary>
        /// Cancelled before each page change so a slower previous transition does not reparent
        /// pages afterwards.
        /// </summary>
        private readonly RepeatableCancellationTokenSource _cancellationTokenSource = new RepeatableCancellationTokenSource();
        
        private InitialTutorialState _initialState;
        /// <summary>
        /// Starts at 0 and changes only at the end of SetPage, so during ShowPageAnimation it still
        /// holds the page being left.
        /// </summary>
        private int _currentPage;

        /// <summary>
        /// _pages receives the slide events (show, next, prev, static) and holds the two page
        /// slots; _pages_states receives the dot-layout events and holds the buttons and dots.
        /// </summary>
        private ControlNode _pages;
        private ControlNode _pages_states;
        /// <summary>
        /// Slot 0 holds the visible page at rest; slot 1 is filled only for the length of a slide.
        /// </summary>
        private ContainerNode _page_0;
        private ContainerNode _page_1;
        private ButtonNode _back_btn;
        private ControlNode _dot_4;
        private ControlNode _dot_3;
        private ControlNode _dot_2;
        private ControlNode _dot_1;
        private ControlNode _dot_0;
        private ButtonNode _next_btn;

        public GiftCenterTutorialPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, ICommonSounds commonSounds) : base(rootNode, contentManager, uiFactory)
        {
            _uiFactory = uiFactory;
            _commonSounds = commonSounds;
            Title = "Welcome to the new Gift Center!";
            _next_btn.Clicked += Next;
            _back_btn.Clicked += Prev;
        }

        /// <summary>
        /// WithSocialFeatures or WithNonSocialFeatures must run before any navigation or disposal,
        /// since they create _initialState.
        /// </summary>
        public void WithSocialFeatures()
        {
            // _initialState is assigned first because SetPage reads its MaxPageIndex and Dots; the
            // dot layout event then switches the scene to five dots before any dot receives its
            // own event.
            _initialState = ConfigureInitialTutorialState(PagesCountWithSocialFeatures, GetCarouselDotsForSocialFeatures());
            Pages_states_5Dots();
            // _currentPage is still 0 here, so this shows the first page without a slide
            // animation.
            SetPage(_currentPage);
        }

        public void WithNonSocialFeatures()
        {
            // Same order as the social variant, with two pages and the two-dot layout.
            _initialState = ConfigureInitialTutorialState(PagesCountWithoutSocialFeatures, GetCarouselDotsForNonSocialFeatures());
            Pages_states_2Dots();
            SetPage(_currentPage);
        }

        private InitialTutorialState ConfigureInitialTutorialState(int totalPages, Dot[] dots)
        {
            // For totalPages 2 this creates page_0.object and page_1.object, stored at indexes 0
            // and 1.
            UiControl[] pages = new UiControl[totalPages];
            for (int i = 0; i < pages.Length; i++)
            {
                // Page assets are found by index, so page_0 through page_{n-1} must exist for the
                // chosen count.
                string page = string.Format("external/features/gift_center/tutorial/page_{0}.object", i);
                pages[i] = _uiFactory.Create<UiControl>(page, true);
            }

            return new InitialTutorialState(pages, dots);
        }

        private Dot[] GetCarouselDotsForNonSocialFeatures()
        {
            // Dot count must equal the page count; SetPage indexes dots by page number.
            return new []
            {
                new Dot(Dot_0_Current, Dot_0_Dis),
                new Dot(Dot_1_Current, Dot_1_Dis)
            };
        }

        private Dot[] GetCarouselDotsForSocialFeatures()
        {
            return new[] {
                new Dot(Dot_0_Current, Dot_0_Dis),
                new Dot(Dot_1_Current, Dot_1_Dis),
                new Dot(Dot_2_Current, Dot_2_Dis),
                new Dot(Dot_3_Current, Dot_3_Dis),
                new Dot(Dot_4_Current, Dot_4_Dis)
            };
        }

        protected override void OnDispose()
        {
            // Pages are detached from both slots before disposal so disposed content does not stay
            // parented.
            _page_0.RemoveAllChildren();
            _page_1.RemoveAllChildren();

            // Only the pages of the chosen variant are disposed; for the two-page variant that is
            // two controls.
            foreach (UiControl page in _initialState.TutorialPages)
            {
                page.Dispose();
            }

            base.OnDispose();
        }

        private void Next()
        {
            // The sound plays before the branch, so it sounds both when advancing and when
            // closing.
            _commonSounds.PlayButtonSound();
            // On the last page Next closes the popup instead of advancing.
            if (_currentPage == _initialState.MaxPageIndex)
            {
                // Unit.Nothing is the popup's result, matching the Unit result type the popup is
                // shown with.
                base.DoClose(Unit.Nothing);
                return;
            }

            SetPage(_currentPage + 1);
        }

        private void Prev()
        {
            // Unlike Next, the sound plays after the page change.
            SetPage(_currentPage - 1);
            _commonSounds.PlayButtonSound();
        }

        private void SetPage(int index)
        {
            // Runs before _currentPage is updated, because the animation compares the new index
            // with the old one.
            ShowPageAnimation(index);
            // Five pages, moving from 1 to 0: index equals MinPageIndex, so Back gets "dis";
            // moving from 0 to 1 it gets "up_1".
            if (index == MinPageIndex)
            {
                Back_btn_Dis();
            }
            else
            {
                Back_btn_Up1();
            }

            // Five pages, moving from 3 to 4 sends "up_2_show"; moving back from 4 to 3 sends
            // "up_1".
            if (index == _initialState.MaxPageIndex)
            {
                Next_btn_Up2Show();
            }
            else
            {
                Next_btn_Up1();
            }

            // With five dots and index 2, dots 0, 1, 3 and 4 receive "dis" and dot 2 receives
            // "current".
            for (var i = 0; i < _initialState.Dots.Length; i++)
            {
                Dot dot = _initialState.Dots[i];

                if (i == index)
                {
                    dot.Enable();
                }
                else
                {
                    dot.Disable();
                }
            }

            _currentPage = index;
        }

        /// <summary>
        /// async void: runs without being awaited, so SetPage continues while the slide plays.
        /// </summary>
        private async void ShowPageAnimation(int index)
        {
            _cancellationTokenSource.Cancel();
            // Captured after Cancel: a newer page change cancels it, so this slide's page must not
            // replace the newer layout.
            var token = _cancellationTokenSource.Token;
            // On the first SetPage both _currentPage and index are 0, so both variables refer to
            // the same page and the else branch is taken.
            UiControl currentTutorialPage = _initialState.TutorialPages[_currentPage];
            UiControl nextTutorialPage = _initialState.TutorialPages[index];

            if (index > _currentPage)
            {
                // Forward: the current page sits in slot 0 and the next in slot 1; going back, the
                // roles swap so "prev" slides the other way.
                PreparePages(currentTutorialPage.Content, nextTutorialPage.Content);

                // The continuation runs once the "next" event task ends, synchronously on the
                // thread that completes it; only then is the target page moved into slot 0.
                await Pages_Next_Async()
                    .ContinueWith(t => { if (!token.IsCancellationRequested) SetCurrentPage(t, nextTutorialPage.Content); }, TaskContinuationOptions.ExecuteSynchronously);
            }
            else if (index < _currentPage)
            {
                PreparePages(nextTutorialPage.Content, currentTutorialPage.Content);

                // Same as the forward case; the continuation places the target page,
                // nextTutorialPage, which in this branch sits in slot 0.
                await Pages_Prev_Async()
                    .ContinueWith(t => { if (!token.IsCancellationRequested) SetCurrentPage(t, nextTutorialPage.Content); }, TaskContinuationOptions.ExecuteSynchronously);
            }
            else
            {
                // Equal indexes only happen on the first page setup; the page is placed with no
                // slide.
                _page_0.AddChild(nextTutorialPage.Content);
                // Sends "show" without awaiting it; no slot swap follows, since the page is
                // already in slot 0.
                Pages_Show();
            }
        }

        /// <summary>
        /// The page node arrives as object and is cast back to AbstractNode before it is
        /// reparented.
        /// </summary>
        private void SetCurrentPage(Task task, object o)
        {
            AbstractNode page = (AbstractNode) o;

            // After a slide, the target page moves to slot 0 and the carousel returns to its
            // resting state.
            Pages_Static();
            // Both slots are emptied first, so the page that slid out no longer stays attached in
            // slot 1.
            _page_0.RemoveAllChildren();
            _page_1.RemoveAllChildren();
            _page_0.AddChild(page);
        }

        /// <summary>
        /// Going from page 1 to page 0, ShowPageAnimation passes page 0 as currentPage and page 1
        /// as nextPage, so page 0 sits in slot 0 and page 1 in slot 1 before "prev" plays.
        /// </summary>
        private void PreparePages(AbstractNode currentPage, AbstractNode nextPage)
        {
            // Both slots are cleared before adding, so earlier slide content is removed and each
            // slot ends with exactly one child.
            _page_0.RemoveAllChildren();
            _page_1.RemoveAllChildren();

            _page_0.AddChild(currentPage);
            _page_1.AddChild(nextPage);
        }

        
        /// <summary>
        /// Each pair below sends one named event to one node's state machine; the plain form sends
        /// and returns, while the Async form returns the task from SendEventAsync, which
        /// ShowPageAnimation awaits for "next" and "prev" before the slot swap.
        /// </summary>
        private void Pages_Show()
        {
            _pages.StateMachine.SendEvent("show");
        }
            
        private Task Pages_Show_Async()
        {
            return SendEventAsync(_pages, "show");
        }
            
        private void Pages_Next()
        {
            _pages.StateMachine.SendEvent("next");
        }
            
        private Task Pages_Next_Async()
        {
            return SendEventAsync(_pages, "next");
        }
            
        private void Pages_Prev()
        {
            _pages.StateMachine.SendEvent("prev");
        }
            
        private Task Pages_Prev_Async()
        {
            return SendEventAsync(_pages, "prev");
        }
            
        /// <summary>
        /// Sent by SetCurrentPage after a slide to return the carousel to rest before slots are
        /// refilled.
        /// </summary>
        private void Pages_Static()
        {
            _pages.StateMachine.SendEvent("static");
        }
            
        private Task Pages_Static_Async()
        {
            return SendEventAsync(_pages, "static");
        }
            
        /// <summary>
        /// Sent once from WithSocialFeatures; "2_dots" below is sent from WithNonSocialFeatures.
        /// </summary>
        private void Pages_states_5Dots()
        {
            _pages_states.StateMachine.SendEvent("5_dots");
        }
            
        private Task Pages_states_5Dots_Async()
        {
            return SendEventAsync(_pages_states, "5_dots");
        }
            
        private void Pages_states_2Dots()
        {
            _pages_states.StateMachine.SendEvent("2_dots");
        }
            
        private Task Pages_states_2Dots_Async()
        {
            return SendEventAsync(_pages_states, "2_dots");
        }
            
        /// <summary>
        /// SetPage sends "dis" at index 0 and "up_1" at every other index.
        /// </summary>
        private void Back_btn_Dis()
        {
            _back_btn.StateMachine.SendEvent("dis");
        }
            
        private Task Back_btn_Dis_Async()
        {
            return SendEventAsync(_back_btn, "dis");
        }
            
        private void Back_btn_Up1()
        {
            _back_btn.StateMachine.SendEvent("up_1");
        }
            
        private Task Back_btn_Up1_Async()
        {
            return SendEventAsync(_back_btn, "up_1");
        }
            
        /// <summary>
        /// The dot events used by SetPage are "current" for the active page and "dis" for the
        /// others; dots 2 to 4 get events only in the five-page variant.
        /// </summary>
        private void Dot_4_Dis()
        {
            _dot_4.StateMachine.SendEvent("dis");
        }
            
        private Task Dot_4_Dis_Async()
        {
            return SendEventAsync(_dot_4, "dis");
        }
            
        private void Dot_4_Current()
        {
            _dot_4.StateMachine.SendEvent("current");
        }
            
        private Task Dot_4_Current_Async()
        {
            return SendEventAsync(_dot_4, "current");
        }
            
        private void Dot_3_Dis()
        {
            _dot_3.StateMachine.SendEvent("dis");
        }
            
        private Task Dot_3_Dis_Async()
        {
            return SendEventAsync(_dot_3, "dis");
        }
            
        private void Dot_3_Current()
        {
            _dot_3.StateMachine.SendEvent("current");
        }
            
        private Task Dot_3_Current_Async()
        {
            return SendEventAsync(_dot_3, "current");
        }
            
        private void Dot_2_Dis()
        {
            _dot_2.StateMachine.SendEvent("dis");
        }
            
        private Task Dot_2_Dis_Async()
        {
            return SendEventAsync(_dot_2, "dis");
        }
            
        private void Dot_2_Current()
        {
            _dot_2.StateMachine.SendEvent("current");
        }
            
        private Task Dot_2_Current_Async()
        {
            return SendEventAsync(_dot_2, "current");
        }
            
        private void Dot_1_Dis()
        {
            _dot_1.StateMachine.SendEvent("dis");
        }
            
        private Task Dot_1_Dis_Async()
        {
            return SendEventAsync(_dot_1, "dis");
        }
            
        private void Dot_1_Current()
        {
            _dot_1.StateMachine.SendEvent("current");
        }
            
        private Task Dot_1_Current_Async()
        {
            return SendEventAsync(_dot_1, "current");
        }
            
        private void Dot_0_Dis()
        {
            _dot_0.StateMachine.SendEvent("dis");
        }
            
        private Task Dot_0_Dis_Async()
        {
            return SendEventAsync(_dot_0, "dis");
        }
            
        private void Dot_0_Current()
        {
            _dot_0.StateMachine.SendEvent("current");
        }
            
        private Task Dot_0_Current_Async()
        {
            return SendEventAsync(_dot_0, "current");
        }
            
        private void Next_btn_Up1()
        {
            _next_btn.StateMachine.SendEvent("up_1");
        }
            
        private Task Next_btn_Up1_Async()
        {
            return SendEventAsync(_next_btn, "up_1");
        }
            
        /// <summary>
        /// SetPage sends "up_2_show" on the last page and "up_1" on every other page.
        /// </summary>
        private void Next_btn_Up2Show()
        {
            _next_btn.StateMachine.SendEvent("up_2_show");
        }
            
        private Task Next_btn_Up2Show_Async()
        {
            return SendEventAsync(_next_btn, "up_2_show");
        }
            
        private void Next_btn_Up2()
        {
            _next_btn.StateMachine.SendEvent("up_2");
        }
            
        private Task Next_btn_Up2_Async()
        {
            return SendEventAsync(_next_btn, "up_2");
        }

        /// <summary>
        /// Node lookups must run before base initialization, and the constructor relies on
        /// _next_btn and _back_btn already being set.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Lookups are scoped: page_0 and page_1 are found under pages, while the buttons and
            // dots are found under pages_states, so the scene must nest them that way.
            _pages = _rootNode.FindById<ControlNode>("pages");
            _pages_states = _rootNode.FindById<ControlNode>("pages_states");
            _page_0 = _pages.FindById<ContainerNode>("page_0");
            _page_1 = _pages.FindById<ContainerNode>("page_1");
            _back_btn = _pages_states.FindById<ButtonNode>("back_btn");
            _dot_4 = _pages_states.FindById<ControlNode>("dot_4");
            _dot_3 = _pages_states.FindById<ControlNode>("dot_3");
            _dot_2 = _pages_states.FindById<ControlNode>("dot_2");
            _dot_1 = _pages_states.FindById<ControlNode>("dot_1");
            _dot_0 = _pages_states.FindById<ControlNode>("dot_0");
            _next_btn = _pages_states.FindById<ButtonNode>("next_btn");
            base.InitializeComponents();
        }
    }
}
