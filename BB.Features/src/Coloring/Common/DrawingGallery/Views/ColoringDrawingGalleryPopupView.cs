/*
 * Drives a popup that shows one drawing at a time, with its author's avatar and name. It passes
 * next, previous and share taps on to other code as events. The constructor looks up the named
 * child nodes once and keeps them in fields. While the popup is showing, left and right swipes
 * from the input manager raise the same next and previous events as the buttons. Drawing and
 * avatar views are replaced by removing the old one from its placeholder before adding the new
 * one. Badge, name, fade and gallery visuals are switched through state holders, and the fade and
 * hide transitions return awaitable tasks.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.DrawingGallery.Views
{
    internal class ColoringDrawingGalleryPopupView : Popup<Unit>, IColoringDrawingGalleryPopupView
    {
        /// <summary>
        /// Subscribed in OnShowing and unsubscribed in OnHiding, so swipes act only while the popup
        /// is showing.
        /// </summary>
        private readonly InputManager _inputManager;
        private readonly ContainerNode _drawingPlaceholder;
        private readonly ContainerNode _avatarPlaceholder;
        private readonly IControlComponentHolder _bonusStates;
        private readonly AbstractTextRendererNode _userNameTextNode;
        private readonly IControlComponentHolder _userNameStates;
        private readonly IControlComponentHolder _galleryStates;
        private readonly IControlComponentHolder _drawingStates;
        private readonly IControlComponentHolder _drawingFadeStates;
        private readonly AbstractButtonNode _nextButtonNode;
        private readonly AbstractButtonNode _previousButtonNode;
        /// <summary>
        /// Drawing currently shown in the placeholder; null before the first SetDrawing and after
        /// ShowEmptyDrawingMessage.
        /// </summary>
        private IColoringDrawingView _view;
        private IUserAvatarView _avatarView;

        public ColoringDrawingGalleryPopupView(
            InputManager inputManager,
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            _drawingPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph");
            _avatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("avatar_ph");
            _bonusStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bonus_badge");
            _userNameTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_user_name");
            _userNameStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("user_name");
            _galleryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gallery_states");
            _drawingStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("drawing_cont");
            _drawingFadeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("drawing_ph_cont");

            _nextButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("next");
            // The lambda reads the event field when the click happens, so handlers added after
            // construction still receive clicks.
            _nextButtonNode.Clicked += () => { NextButtonClicked(); };

            _previousButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("back");
            _previousButtonNode.Clicked += () => { PreviousButtonClicked(); };


            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_share")
                .Clicked += () => { ShareButtonClicked(); };

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
        }

        /// <summary>
        /// Starts as an empty delegate, so raising it from a click or swipe needs no null check
        /// when nothing has subscribed.
        /// </summary>
        public event Action NextButtonClicked = () => { };

        public event Action PreviousButtonClicked = () => { };

        public event Action ShareButtonClicked = () => { };


        /// <summary>
        /// Read from the placeholder's bounding rectangle each time it is asked for, so it follows
        /// the current layout.
        /// </summary>
        public Size AvatarSize => _avatarPlaceholder.BoundingRect.Size();

        public void SetDrawing(IColoringDrawingView drawingView)
        {
            // Removing the previous view first keeps at most one drawing in the placeholder.
            _drawingPlaceholder.RemoveChild(_view);
            _view = drawingView;
            _drawingPlaceholder.AddWithScaling(_view);
        }

        public void SetAvatar(IUserAvatarView avatarView, string name, bool isMe)
        {
            _avatarPlaceholder.RemoveChild(_avatarView);
            _avatarView = avatarView;
            _avatarPlaceholder.AddChild(_avatarView);
            // The "my" state is used when the avatar is the current user's own, and "friend"
            // otherwise.
            _userNameStates.ToState(isMe ? "my" : "friend");
            _userNameTextNode.SetText(name);
        }

        public void SetBonusIndicator(bool isBonusDrawing)
        {
            _bonusStates.ToState(isBonusDrawing ? "show_badge" : "no_badge");
        }

        public void ShowEmptyDrawingMessage(bool isMyGallery)
        {
            // Clearing _view means a later SetDrawing does not try to remove a drawing that is
            // already gone.
            _drawingPlaceholder.RemoveChild(_view);
            _view = null;

            // The message state differs between the user's own gallery and a friend's.
            _drawingStates.ToState(isMyGallery ? 
                "empty_user" : "empty_friend");
        }

        public void SetSwitchButtonsAvailability(bool isNextButtonAvailable, bool isPreviousButtonAvailable)
        {
            // Each button goes to "up" when it can be used and to "dis" when it cannot, for
            // example at either end of the gallery.
            _nextButtonNode.ToState(isNextButtonAvailable ? 
                "up" : "dis");
            _previousButtonNode.ToState(isPreviousButtonAvailable ? 
                "up" : "dis");
        }

        public Task ShowDrawingAsync()
        {
            // Returns the fade transition's task so the caller can wait for it to finish.
            return _drawingFadeStates.ToStateAsync("fade_in");
        }

        public Task HideDrawingAsync()
        {
            _drawingStates.ToState("default"); //could be empty_user or empty_friend
            return _drawingFadeStates.ToStateAsync("fade_out");
        }

        public Task HideAsync()
        {
            return _galleryStates.ToStateAsync("hide");
        }

        protected override void OnShowing()
        {
            // Subscribed before base.OnShowing runs, so swipes are handled from the moment the
            // popup starts showing.
            _inputManager.PropagatingEvent += OnInputManagerPropagatingEvent;
            _galleryStates.ToState("show");
            base.OnShowing();
        }

        protected override void OnHiding()
        {
            _inputManager.PropagatingEvent -= OnInputManagerPropagatingEvent;
            base.OnHiding();
        }

        private void OnInputManagerPropagatingEvent(Monosyne.Events.Event e)
        {
            // Any event other than a swipe is ignored.
            if (!(e is SwipeEvent swipeEvent)) return;

            // A left swipe goes forward and a right swipe goes back; any other direction does
            // nothing.
            switch (swipeEvent.Direction)
            {
                case SwipeDirection.Left:
                    NextButtonClicked();
                    break;
                case SwipeDirection.Right:
                    PreviousButtonClicked();
                    break;
            }
        }
    }
}
