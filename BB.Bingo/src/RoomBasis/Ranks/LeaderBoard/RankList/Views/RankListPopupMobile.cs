using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    [SceneResource("builtin/bingo/popups/user_list", "user_list_popup@.object")]
    internal class RankListPopupMobile : Popup<Unit>, IRankListPopupMobile
    {
        public IRankListComponent RankListComponent { get; }
        private readonly NodeEventCallbackFilter _outOfRankListClickEventFilter;

        private ControlNode _user_list_states;
        private ContainerNode _user_list_item_size;
        private ContainerNode _list_placeholder;
        
        public RankListPopupMobile(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, ScreenSettings screenSettings) : base(rootNode, contentManager)
        {
            var paginalSettings = new Paginator();
            var swipeDetector = new SwipeHandler(screenSettings.ResolutionHeight);
            var paginalScrollBehavior = new PaginalScrollBehavior(rootNode.Game.FramePulse, paginalSettings, swipeDetector);

            RankListComponent = new RankListComponent(rootNode, paginalScrollBehavior, paginalSettings, _user_list_item_size, _list_placeholder);
            _outOfRankListClickEventFilter = new NodeEventCallbackFilter(e => e is TouchEvent);
            Content.EventFilters.Add(_outOfRankListClickEventFilter);
        }

        protected override async void OnShowing()
        {
            await User_list_states_Show_Async();

            _outOfRankListClickEventFilter.EventPosted += OnOutRankListClickEventPosted;
            RankListComponent.PointTouchUp += OnPointTouchUp;
        }

        protected override void OnHiding()
        {
            User_list_states_Hide();

            _outOfRankListClickEventFilter.EventPosted -= OnOutRankListClickEventPosted;
            RankListComponent.PointTouchUp -= OnPointTouchUp;
        }

        protected override CancelResult OnBackButton()
        {
            if (CancelResult != CancelResult.None)
            {
                CloseRankListPopup();
            }

            return CancelResult;
        }

        protected override void OnDispose()
        {
            _outOfRankListClickEventFilter.EventPosted -= OnOutRankListClickEventPosted;
            Content.EventFilters.Remove(_outOfRankListClickEventFilter);
            RankListComponent.Dispose();
        }

        private async void CloseRankListPopup()
        {
            await User_list_states_Hide_Async();

            DoClose(Unit.Nothing);
        }

        private void OnOutRankListClickEventPosted(Event e)
        {
            var rect = new Rectangle(Content.Game.GetCurrentProjection().Position(), _list_placeholder.BoundingRect.Size());

            if (Rectangle.Contains(ref rect, ((AbstractPointerEvent)(AbstractTouchEvent)e).Touch.Location))
            {
                e.Accept();
            }
            else
            {
                CloseRankListPopup();
            }
        }

        private void OnPointTouchUp(Vector2D position)
        {
            CloseRankListPopup();
        }

        //@generated start User_list_states BB.SceneManagement.VisualBindingGenerator Templates.VisualBinding
        private void User_list_states_Show()
        {
            _user_list_states.StateMachine.SendEvent("show");
        }

        private Task User_list_states_Show_Async()
        {
            return SendEventAsync(_user_list_states, "show");
        }

        private void User_list_states_Hide()
        {
            _user_list_states.StateMachine.SendEvent("hide");
        }

        private Task User_list_states_Hide_Async()
        {
            return SendEventAsync(_user_list_states, "hide");
        }

        protected override void InitializeComponents()
        {
            _user_list_states = _rootNode.FindById<ControlNode>("user_list_states");
            _user_list_item_size = _user_list_states.FindById<ContainerNode>("user_list_item_size");
            _list_placeholder = _user_list_states.FindById<ContainerNode>("list_placeholder");

            base.InitializeComponents();
        }
        //@generated end
    }
}
