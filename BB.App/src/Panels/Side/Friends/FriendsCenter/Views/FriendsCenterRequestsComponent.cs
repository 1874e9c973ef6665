/*
 * Runs the friend requests panel. The constructor finds the request counter, the requests button
 * and the list container, and builds a TableNode with a vertical scroll bar and bounce scrolling
 * inside that container. It then gives the table the invitation binding and registers itself as
 * the binding's observer. Row clicks come back through the three observer methods and are
 * re-raised as events, and the requests button raises RequestsButtonClicked. The visibility
 * methods switch the root node's state and keep RequestsPageActive in step. SetData feeds the
 * table, and SetRequestsAmount updates the badge.
 */
using System;
using BB.App.Panels.Side.Friends.FriendsCenter.Models;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public sealed class FriendsCenterRequestsComponent : IFriendsCenterRequestsComponent, IFriendsCenterInvitationElementTemplateViewObserver
    {
        private readonly ControlNode _rootControlNode;
        private readonly TableNode _tableNode;

        private readonly IControlComponentHolder _amountStates;
        private readonly AbstractTextRendererNode _amount;
        private readonly IControlComponentHolder _requestsButtonStates;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised with no subscribers and no
        /// null check.
        /// </summary>
        public event Action RequestsButtonClicked = () => { };
        public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> AcceptClicked = (view, model) => { };
        public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> DeclineClicked = (view, model) => { };
        public event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel> AvatarClicked = (view, model) => { };

        public ContainerNode LoadingContainer { get; }
        public ContainerNode ContentBounds { get; }
        /// <summary>
        /// Only Show sets this to true; every other visibility method resets it to false.
        /// </summary>
        public bool RequestsPageActive { get; private set; }

        public FriendsCenterRequestsComponent(
            ControlNode rootNode,
            FriendsCenterInvitationDataViewBinding binding)
        {
            _rootControlNode = rootNode;
            _amountStates = rootNode.FindById<IControlComponentHolder>("amount_cont").VerifyElementNotNull("amount_cont");
            _amount = rootNode.FindById<AbstractTextRendererNode>("requests_amount").VerifyElementNotNull("requests_amount");

            var button = rootNode.FindById<AbstractButtonNode>("friends_requests_btn").VerifyElementNotNull("friends_requests_btn");
            button.Clicked += () => { RequestsButtonClicked(); };
            _requestsButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("friends_requests_btn_content");

            var bounds = rootNode.FindById<ContainerNode>("friends_list_container").VerifyElementNotNull("friends_list_container");
            var scrollBar = rootNode.FindById<AbstractScrollBarNode>("scroll_bar").VerifyElementNotNull("scroll_bar");
            var scrollBarContainer = rootNode.FindById<ContainerNode>("scroll_bar_container").VerifyElementNotNull("scroll_bar_container");
            scrollBar.Style = ScrollBarStyle.ScrollArea;
            // The scroll bar's container is what gets shown or hidden when scrolling isn't needed.
            scrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);
            _tableNode = new TableNode(rootNode.Game, null)
            {
                VerticalBar = scrollBar,
                ScrollBehaviour = new BounceableScrollBehavior(rootNode.FramePulse)
            };
            // The viewport takes the list container's size as measured at construction, and rows
            // fill the container's width.
            _tableNode.ViewportSize = bounds.BoundingRect.Size();
            _tableNode.DefaultRowResizeMode = ResizeMode.FillContainer;
            bounds.AddChild(_tableNode);

            LoadingContainer = rootNode.FindById<ContainerNode>("requests_loading").VerifyElementNotNull("requests_loading");
            ContentBounds = rootNode.FindById<ContainerNode>("friends_requests_bounds").VerifyElementNotNull("friends_requests_bounds");

            // The binding gets this component as observer, so the row views' clicks end up in the
            // OnAcceptClicked, OnDeclineClicked and OnAvatarClicked methods below.
            _tableNode.Binding = binding;
            binding.Observer = this;
        }
        
        public void Show()
        {
            // "show" opens the requests page; the button-only states below leave it inactive.
            _rootControlNode.ToState("show");
            RequestsPageActive = true;
        }

        public void Hide()
        {
            _rootControlNode.ToState("hide");
            RequestsPageActive = false;
        }

        public void ShowButton()
        {
            _rootControlNode.ToState("show_btn");
            RequestsPageActive = false;
        }

        public void HideButton()
        {
            _rootControlNode.ToState("hide_btn");
            RequestsPageActive = false;
        }
        
        /// <summary>
        /// "remove" is the state used to hide the page and its button together.
        /// </summary>
        public void HideWithButton()
        {
            _rootControlNode.ToState("remove");
            RequestsPageActive = false;
        }

        /// <summary>
        /// The two icon states belong to the button's content holder, not to the root, so they
        /// don't change the page state.
        /// </summary>
        public void ShowBbIcon()
        {
            _requestsButtonStates.ToState("bb");
        }
        
        public void HideBbIcon()
        {
            _requestsButtonStates.ToState("friend");
        }

        public void SetData(FriendsCenterInvitationDataModel model)
        {
            // Assigning DataModel hands the invitation list to the table, which builds rows
            // through the binding.
            _tableNode.DataModel = model;
        }

        /// <summary>
        /// A positive count shows the badge with the number, e.g. 3 gives "visible_amount" and the
        /// text "3". Zero or a negative count switches to "empty" and leaves the old text in place.
        /// </summary>
        public void SetRequestsAmount(int count)
        {
            if (count > 0)
            {
                _amountStates.ToState("visible_amount");
                _amount.SetText(count.ToString());
            }
            else
            {
                _amountStates.ToState("empty");
            }
        }

        public void AnimateInviteLink()
        {
            // Each call creates a new animation component on the root node and starts it.
            var copyAnimComponent = new BsnCopyInviteLinkAnimationComponent(_rootControlNode);
            copyAnimComponent.Animate();
        }

        public void Dispose()
        {
        }
        
        /// <summary>
        /// The observer callbacks only relay to the matching public event with the same view and
        /// model.
        /// </summary>
        public void OnAcceptClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            AcceptClicked(view, model);
        }

        public void OnDeclineClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            DeclineClicked(view, model);
        }
        
        public void OnAvatarClicked(IFriendsCenterInvitationElementTemplateView view, FriendsCenterInvitationElementDataModel model)
        {
            AvatarClicked(view, model);
        }
    }
}
