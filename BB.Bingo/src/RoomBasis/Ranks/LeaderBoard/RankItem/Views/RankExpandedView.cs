/*
 * Shows the expanded leaderboard list with previous and next page buttons. The constructor builds
 * a paginator and a paginal scroll behaviour and passes them, with the item-size and placeholder
 * nodes, to a RankListComponent. It also wires the buttons to that component's page methods.
 * Whenever scrolling starts or the content size changes, UpdateButtons re-reads
 * CanShowPreviousPage and CanShowNextPage and switches each button between its "up" and "dis"
 * states. The node fields used here are filled by InitializeComponents, which must have run before
 * the constructor body.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views
{
    [SceneResource("builtin/bingo/user_list", "user_list_expand.object")]
    internal class RankExpandedView: UiControl, IRankExpandedView
    {
        /// <summary>
        /// Owned by this view: created in the constructor and disposed in OnDispose.
        /// </summary>
        public IRankListComponent RankListComponent { get; }
        
        private ControlNode _user_list_item_size;
        private ControlNode _user_list_open_placeholder;
        private ControlNode _user_list_btns;
        private ButtonNode _btn_prev;
        private ButtonNode _btn_next;
        private SoundNode _btn_prev_mc_sfxButtonSound;
        private SoundNode _btn_next_mc_sfxButtonSound;
        public RankExpandedView(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings): base(rootNode, contentManager)
        {
            Paginator paginator = new Paginator();
            // The swipe handler is sized from the screen's resolution height. The same paginator
            // instance is given to both the scroll behaviour and the list component, so both work
            // from one page position.
            PaginalScrollBehavior scrollBehavior = new PaginalScrollBehavior(rootNode.GetFramePulse(), paginator, new SwipeHandler(screenSettings.ResolutionHeight), 300);
            
            RankListComponent = new RankListComponent(rootNode, scrollBehavior, paginator, _user_list_item_size, _user_list_open_placeholder);
            
            // Both events route to UpdateButtons, so the button states follow the list after
            // scrolls and content changes.
            RankListComponent.ScrollStarted += OnScrollStarted;                
            RankListComponent.ContentSizeChanged += OnContentSizeChanged;
            
            // Clicks call the list component directly, and the buttons' enabled looks change only
            // through UpdateButtons.
            _btn_prev.Clicked += RankListComponent.ShowPreviousPage;
            _btn_next.Clicked += RankListComponent.ShowNextPage;
        }
        
        protected override void OnDispose()
        {
            // Handlers are detached before the list component is disposed, so a later click cannot
            // reach a disposed component.
            _btn_prev.Clicked -= RankListComponent.ShowPreviousPage;
            _btn_next.Clicked -= RankListComponent.ShowNextPage;
            RankListComponent.Dispose();;
            base.OnDispose();
        }
        
        private void OnScrollStarted()
        {
            UpdateButtons();
        }
        
        private void OnContentSizeChanged(Size size)
        {
            UpdateButtons();
        }
        
        private void UpdateButtons()
        {
            // Each button is set to "up" when a page exists in its direction and to "dis"
            // otherwise. For example, on the first page prev becomes "dis", and next stays "up" if
            // more pages follow.
            if (RankListComponent.CanShowPreviousPage)
            {
                Btn_prev_Up();
            }
            else
            {
                Btn_prev_Dis();
            }
            
            if (RankListComponent.CanShowNextPage)
            {
                Btn_next_Up();
            }
            else
            {
                Btn_next_Dis();
            }
        }
        
        private void Btn_prev_Up()
        {
            _btn_prev.StateMachine.SendEvent("up");
        }
        
        private Task Btn_prev_Up_Async()
        {
            return SendEventAsync(_btn_prev, "up");
        }
        
        private void Btn_prev_Dis()
        {
            _btn_prev.StateMachine.SendEvent("dis");
        }
        
        private Task Btn_prev_Dis_Async()
        {
            return SendEventAsync(_btn_prev, "dis");
        }
        
        private void Btn_next_Up()
        {
            _btn_next.StateMachine.SendEvent("up");
        }
        
        private Task Btn_next_Up_Async()
        {
            return SendEventAsync(_btn_next, "up");
        }
        
        private void Btn_next_Dis()
        {
            _btn_next.StateMachine.SendEvent("dis");
        }
        
        private Task Btn_next_Dis_Async()
        {
            return SendEventAsync(_btn_next, "dis");
        }
        
        protected override void InitializeComponents()
        {
            _user_list_item_size = _rootNode.FindById<ControlNode>("user_list_item_size");
            _user_list_open_placeholder = _rootNode.FindById<ControlNode>("user_list_open_placeholder");
            _user_list_btns = _rootNode.FindById<ControlNode>("user_list_btns");
            _btn_prev = _user_list_btns.FindById<ButtonNode>("btn_prev");
            _btn_next = _user_list_btns.FindById<ButtonNode>("btn_next");
            // Each button holds its own sound node under the same id, so the lookup is scoped to
            // that button rather than the root.
            _btn_prev_mc_sfxButtonSound = _btn_prev.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_next_mc_sfxButtonSound = _btn_next.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }           
    }
}
