/*
 * Drives the pop-up menu shown for a chat message: a header with the sender's avatar, name and
 * profile button, above a column of indexed action buttons. The constructor turns every scene node
 * named control_{index} into a button component keyed by MessageMenuButtonType, then subscribes to
 * each one. A click raises ButtonClicked, waits for a click animation if that button carries one,
 * and then hides the menu. WithData puts a message's user into the header before the menu is
 * shown, and Reset returns the buttons and the friendship check to their starting state. The
 * menu's size is recomputed from the header and the visible button heights, so it changes with the
 * set of buttons shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chat.Messenger;
using BB.Features.Chat.Moderation.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using BB;
using BB.UI.Controls;

namespace BB.Features.Chat.Moderation.Views
{
    /// <summary>
    /// Ties this view to a scene resource; every node id looked up in InitializeComponents and
    /// GetButtons is expected to exist in that scene.
    /// </summary>
    [SceneResource("external/features/chat/chat", "menu#.object")]
    public class MessageMenu : OneWayTooltip, IMessageMenu
    {
        /// <summary>
        /// Created once in the constructor and reused by every WithData call; its Content moves in
        /// and out of _avatar and is disposed with the menu.
        /// </summary>
        private readonly IUserAvatarView _userAvatarView;
        /// <summary>
        /// Found from the root with the same "profile_btn" id as _profile_btn, but typed as
        /// AbstractButtonNode so clicks can be forwarded and events blocked.
        /// </summary>
        private readonly AbstractButtonNode _profileButton;

        /// <summary>
        /// Node fields filled by InitializeComponents; their nesting mirrors the scene tree, from
        /// the menu container down to each button's text.
        /// </summary>
        private ControlNode _menu_container;
        private LinearLayoutGroupNode _menu;
        private LinearLayoutGroupNode _button_count;
        private ControlNode _control_8;
        private ControlNode _control_7;
        private ControlNode _control_6;
        private ControlNode _control_5;
        private ControlNode _control_4;
        private ControlNode _control_3;
        private ControlNode _control_2;
        private ControlNode _control_1;
        private ControlNode _control_0;
        private ControlNode _header_bounds;
        private ButtonNode _profile_btn;
        private ButtonNode _control_8_chat_btn;
        private ButtonNode _control_7_chat_btn;
        private ButtonNode _control_6_chat_btn;
        private ButtonNode _control_5_chat_btn;
        private ButtonNode _control_4_chat_btn;
        private ButtonNode _control_3_chat_btn;
        private ButtonNode _control_2_chat_btn;
        private ButtonNode _control_1_chat_btn;
        private ButtonNode _control_0_chat_btn;
        private ControlNode _icon;
        private ControlNode _friends_check;
        private ContainerNode _avatar;
        private MultilineBitmapTextNode _control_8_chat_btn_btn_txt;
        private BitmapTextNode _control_7_chat_btn_btn_txt;
        private BitmapTextNode _control_6_chat_btn_btn_txt;
        private MultilineBitmapTextNode _control_5_chat_btn_btn_txt;
        private BitmapTextNode _control_4_chat_btn_btn_txt;
        private BitmapTextNode _control_3_chat_btn_btn_txt;
        private BitmapTextNode _control_2_chat_btn_btn_txt;
        private MultilineBitmapTextNode _control_1_chat_btn_btn_txt;
        /// <summary>
        /// A collection because control_0's button is searched with FindAllById, which gathers
        /// every "btn_txt" node under it, not just the first.
        /// </summary>
        private IReadOnlyCollection<BitmapTextNode> _control_0_chat_btn_btn_txt;
        private TtfTextNode _username;

        public MessageMenu(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            // No-op handlers, so OnHide and the click handlers can invoke these events directly
            // even when nothing has subscribed.
            Hiding = () => { };
            ButtonClicked = (a) => { };
            ProfileButtonClicked = () => { };

            // Reads _avatar, so the base constructor must already have resolved the node fields;
            // the placeholder's size sets how large the avatar view is built.
            Size avatarSize = _avatar.BoundingRect.Size();
            _userAvatarView = avatarViewFactory.Create(avatarSize);
            _profileButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("profile_btn");
            // Forwards through a lambda so ProfileButtonClicked is read at click time and handlers
            // added later are still called.
            _profileButton.Clicked += () => ProfileButtonClicked();

            // Buttons must be built before the lines below, which index it by type; if the scene
            // lacks the matching control_{index}, those lookups throw KeyNotFoundException.
            Buttons = GetButtons(rootNode);
            // Each lambda captures its own key, so a click on control_3 reports
            // (MessageMenuButtonType)3 to OnButtonClicked.
            Buttons.Keys.ForEach(key => Buttons[key].Clicked += () => OnButtonClicked(key));

            Buttons[MessageMenuButtonType.Mute].AddFeature(r => new MuteMessageMenuButtonFeature(r));
            // Buttons carrying ShowCustomClickAnimationFeature make OnButtonClicked wait for their
            // animation before the menu hides.
            Buttons[MessageMenuButtonType.AddFriend].AddFeature(r => new ShowCustomClickAnimationFeature(r));
            Buttons[MessageMenuButtonType.AcceptFriendship].AddFeature(r => new ShowCustomClickAnimationFeature(r));
        }

        public event Action Hiding;
        public event Action<MessageMenuButtonType> ButtonClicked;
        public event Action ProfileButtonClicked;

        /// <summary>
        /// Filled once from the scene; keys are the control indices cast to the enum, values wrap
        /// the matching ControlNode.
        /// </summary>
        public IDictionary<MessageMenuButtonType, IMessageMenuButtonComponent> Buttons { get; }

        /// <summary>
        /// Set by OnShow and cleared by OnHide, so it tracks whether the menu is currently shown.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Fills the header for one message; it can be called again for a later message because the
        /// avatar content is detached before it is re-added.
        /// </summary>
        public void WithData(MessageModel model, UserAvatarViewModel avatarModel)
        {
            // Detaching first keeps the same avatar content from being added a second time when
            // the menu is reused.
            RemoveAvatarFromParent();
            // The view model is set before the content is added back, so the avatar is already
            // updated when it reappears.
            _userAvatarView.ViewModel = avatarModel;
            _username.SetText(model.UserName);
            _avatar.AddChild(_userAvatarView.Content);
        }

        /// <summary>
        /// Only stops the profile button from raising events; the header and avatar stay visible.
        /// </summary>
        public void SetProfileButtonBlocked(bool blocked)
        {
            _profileButton.BlockEvents = blocked;
        }

        /// <summary>
        /// Moves the friends_check node's state machine into its "friends_cheked" state.
        /// </summary>
        public void SetFriendshipAccepted()
        {
            Friends_check_FriendsCheked();
        }

        /// <summary>
        /// Puts the friends check back into its default state and hides every button, so a caller
        /// must show the buttons it wants after a reset.
        /// </summary>
        public void Reset()
        {
            Friends_check_Default();
            Buttons.Values.ForEach(x => x.Hide());
        }

        /// <summary>
        /// IsActive is set before the base show logic runs.
        /// </summary>
        protected override void OnShow()
        {
            IsActive = true;
            base.OnShow();
        }

        /// <summary>
        /// Hiding fires on every hide, including the hide that follows a button click, and before
        /// the base hide logic runs.
        /// </summary>
        protected override void OnHide()
        {
            IsActive = false;
            Hiding();
            base.OnHide();
        }

        /// <summary>
        /// The avatar content is detached from _avatar before the avatar view is disposed, then the
        /// base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveAvatarFromParent();
            _userAvatarView.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Width comes from the header alone; height is the header plus the summed VisibleBounds
        /// heights of every button, so the rectangle follows which buttons are showing. Example:
        /// header 200x60 and three buttons of heights 40, 40 and 0 give a 200x140 rectangle at the
        /// origin.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            var height = Buttons.Values.Sum(x => x.VisibleBounds.Height);
            Rectangle headerBounds = _header_bounds.BoundingRect;
            return new Rectangle(Point.Zero, new Size(headerBounds.Width, height + headerBounds.Height));
        }

        /// <summary>
        /// GetNodesDictionaryByIndexFormat maps the number in each "control_{0}" id to its node,
        /// and that number is cast straight to MessageMenuButtonType, so the enum values must match
        /// the scene indices. Example: node "control_6" becomes key (MessageMenuButtonType)6.
        /// </summary>
        private static Dictionary<MessageMenuButtonType, IMessageMenuButtonComponent> GetButtons(ContainerNode rootNode)
        {
            return rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("control_{0}")
                .ToDictionary(x => (MessageMenuButtonType) x.Key, x => (IMessageMenuButtonComponent) new MessageMenuButtonComponent(x.Value));
        }

        /// <summary>
        /// async void, so whoever raised the click does not wait for the animation; the menu hides
        /// only once the animation's task has completed.
        /// </summary>
        private async void OnButtonClicked(MessageMenuButtonType type)
        {
            // Subscribers hear about the click first, while the menu is still shown.
            ButtonClicked(type);
            ShowCustomClickAnimationFeature feature;

            // Only a button with ShowCustomClickAnimationFeature attached is awaited; any other
            // button hides the menu at once in the same call.
            if(Buttons[type].TryGetFeature(out feature))
            {
                await feature.AnimateAsync();
            }

            // Hide leads to OnHide, which clears IsActive and raises Hiding.
            Hide();
        }

        /// <summary>
        /// Called from WithData and OnDispose; it checks Parent so it is a no-op when the avatar
        /// content is not attached.
        /// </summary>
        private void RemoveAvatarFromParent()
        {
            if(_userAvatarView.Content.Parent != null)
            {
                _userAvatarView.Content.RemoveFromParent();
            }
        }

        /// <summary>
        /// These helpers send a named event to a node's state machine; each _Async variant returns
        /// the Task from SendEventAsync so the caller can await the transition.
        /// </summary>
        private void Control_8_Hide()
        {
            _control_8.StateMachine.SendEvent("hide");
        }

        private Task Control_8_Hide_Async()
        {
            return SendEventAsync(_control_8, "hide");
        }

        private void Control_8_Show()
        {
            _control_8.StateMachine.SendEvent("show");
        }

        private Task Control_8_Show_Async()
        {
            return SendEventAsync(_control_8, "show");
        }

        private void Control_8_Transition()
        {
            _control_8.StateMachine.SendEvent("transition");
        }

        private Task Control_8_Transition_Async()
        {
            return SendEventAsync(_control_8, "transition");
        }

        private void Control_8_chat_btn_Up()
        {
            _control_8_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_8_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_8_chat_btn, "up");
        }

        private void Control_8_chat_btn_Disabled()
        {
            _control_8_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_8_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_8_chat_btn, "disabled");
        }

        private void Control_7_Hide()
        {
            _control_7.StateMachine.SendEvent("hide");
        }

        private Task Control_7_Hide_Async()
        {
            return SendEventAsync(_control_7, "hide");
        }

        private void Control_7_Show()
        {
            _control_7.StateMachine.SendEvent("show");
        }

        private Task Control_7_Show_Async()
        {
            return SendEventAsync(_control_7, "show");
        }

        private void Control_7_Transition()
        {
            _control_7.StateMachine.SendEvent("transition");
        }

        private Task Control_7_Transition_Async()
        {
            return SendEventAsync(_control_7, "transition");
        }

        private void Control_7_chat_btn_Up()
        {
            _control_7_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_7_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_7_chat_btn, "up");
        }

        private void Control_7_chat_btn_Disabled()
        {
            _control_7_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_7_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_7_chat_btn, "disabled");
        }

        private void Control_6_Hide()
        {
            _control_6.StateMachine.SendEvent("hide");
        }

        private Task Control_6_Hide_Async()
        {
            return SendEventAsync(_control_6, "hide");
        }

        private void Control_6_Show()
        {
            _control_6.StateMachine.SendEvent("show");
        }

        private Task Control_6_Show_Async()
        {
            return SendEventAsync(_control_6, "show");
        }

        private void Control_6_Transition()
        {
            _control_6.StateMachine.SendEvent("transition");
        }

        private Task Control_6_Transition_Async()
        {
            return SendEventAsync(_control_6, "transition");
        }

        private void Control_6_chat_btn_Up()
        {
            _control_6_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_6_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_6_chat_btn, "up");
        }

        private void Control_6_chat_btn_Disabled()
        {
            _control_6_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_6_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_6_chat_btn, "disabled");
        }

        /// <summary>
        /// The icon node sits inside control_6's button and switches between its "mute" and
        /// "unmute" states.
        /// </summary>
        private void Icon_Mute()
        {
            _icon.StateMachine.SendEvent("mute");
        }

        private Task Icon_Mute_Async()
        {
            return SendEventAsync(_icon, "mute");
        }

        private void Icon_Unmute()
        {
            _icon.StateMachine.SendEvent("unmute");
        }

        private Task Icon_Unmute_Async()
        {
            return SendEventAsync(_icon, "unmute");
        }

        private void Control_5_Hide()
        {
            _control_5.StateMachine.SendEvent("hide");
        }

        private Task Control_5_Hide_Async()
        {
            return SendEventAsync(_control_5, "hide");
        }

        private void Control_5_Show()
        {
            _control_5.StateMachine.SendEvent("show");
        }

        private Task Control_5_Show_Async()
        {
            return SendEventAsync(_control_5, "show");
        }

        private void Control_5_Transition()
        {
            _control_5.StateMachine.SendEvent("transition");
        }

        private Task Control_5_Transition_Async()
        {
            return SendEventAsync(_control_5, "transition");
        }

        private void Control_5_chat_btn_Up()
        {
            _control_5_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_5_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_5_chat_btn, "up");
        }

        private void Control_5_chat_btn_Disabled()
        {
            _control_5_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_5_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_5_chat_btn, "disabled");
        }

        private void Control_4_Hide()
        {
            _control_4.StateMachine.SendEvent("hide");
        }

        private Task Control_4_Hide_Async()
        {
            return SendEventAsync(_control_4, "hide");
        }

        private void Control_4_Show()
        {
            _control_4.StateMachine.SendEvent("show");
        }

        private Task Control_4_Show_Async()
        {
            return SendEventAsync(_control_4, "show");
        }

        private void Control_4_Transition()
        {
            _control_4.StateMachine.SendEvent("transition");
        }

        private Task Control_4_Transition_Async()
        {
            return SendEventAsync(_control_4, "transition");
        }

        private void Control_4_chat_btn_Up()
        {
            _control_4_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_4_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_4_chat_btn, "up");
        }

        private void Control_4_chat_btn_Disabled()
        {
            _control_4_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_4_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_4_chat_btn, "disabled");
        }

        private void Control_3_Hide()
        {
            _control_3.StateMachine.SendEvent("hide");
        }

        private Task Control_3_Hide_Async()
        {
            return SendEventAsync(_control_3, "hide");
        }

        private void Control_3_Show()
        {
            _control_3.StateMachine.SendEvent("show");
        }

        private Task Control_3_Show_Async()
        {
            return SendEventAsync(_control_3, "show");
        }

        private void Control_3_Transition()
        {
            _control_3.StateMachine.SendEvent("transition");
        }

        private Task Control_3_Transition_Async()
        {
            return SendEventAsync(_control_3, "transition");
        }

        private void Control_3_chat_btn_Up()
        {
            _control_3_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_3_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_3_chat_btn, "up");
        }

        private void Control_3_chat_btn_Disabled()
        {
            _control_3_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_3_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_3_chat_btn, "disabled");
        }

        private void Control_2_Hide()
        {
            _control_2.StateMachine.SendEvent("hide");
        }

        private Task Control_2_Hide_Async()
        {
            return SendEventAsync(_control_2, "hide");
        }

        private void Control_2_Show()
        {
            _control_2.StateMachine.SendEvent("show");
        }

        private Task Control_2_Show_Async()
        {
            return SendEventAsync(_control_2, "show");
        }

        private void Control_2_Transition()
        {
            _control_2.StateMachine.SendEvent("transition");
        }

        private Task Control_2_Transition_Async()
        {
            return SendEventAsync(_control_2, "transition");
        }

        private void Control_2_chat_btn_Up()
        {
            _control_2_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_2_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_2_chat_btn, "up");
        }

        private void Control_2_chat_btn_Disabled()
        {
            _control_2_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_2_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_2_chat_btn, "disabled");
        }

        private void Control_1_Hide()
        {
            _control_1.StateMachine.SendEvent("hide");
        }

        private Task Control_1_Hide_Async()
        {
            return SendEventAsync(_control_1, "hide");
        }

        private void Control_1_Show()
        {
            _control_1.StateMachine.SendEvent("show");
        }

        private Task Control_1_Show_Async()
        {
            return SendEventAsync(_control_1, "show");
        }

        private void Control_1_Transition()
        {
            _control_1.StateMachine.SendEvent("transition");
        }

        private Task Control_1_Transition_Async()
        {
            return SendEventAsync(_control_1, "transition");
        }

        private void Control_1_chat_btn_Up()
        {
            _control_1_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_1_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_1_chat_btn, "up");
        }

        private void Control_1_chat_btn_Disabled()
        {
            _control_1_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_1_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_1_chat_btn, "disabled");
        }

        private void Control_0_Hide()
        {
            _control_0.StateMachine.SendEvent("hide");
        }

        private Task Control_0_Hide_Async()
        {
            return SendEventAsync(_control_0, "hide");
        }

        private void Control_0_Show()
        {
            _control_0.StateMachine.SendEvent("show");
        }

        private Task Control_0_Show_Async()
        {
            return SendEventAsync(_control_0, "show");
        }

        private void Control_0_Transition()
        {
            _control_0.StateMachine.SendEvent("transition");
        }

        private Task Control_0_Transition_Async()
        {
            return SendEventAsync(_control_0, "transition");
        }

        private void Control_0_chat_btn_Up()
        {
            _control_0_chat_btn.StateMachine.SendEvent("up");
        }

        private Task Control_0_chat_btn_Up_Async()
        {
            return SendEventAsync(_control_0_chat_btn, "up");
        }

        private void Control_0_chat_btn_Disabled()
        {
            _control_0_chat_btn.StateMachine.SendEvent("disabled");
        }

        private Task Control_0_chat_btn_Disabled_Async()
        {
            return SendEventAsync(_control_0_chat_btn, "disabled");
        }

        /// <summary>
        /// Drives the header's profile_btn node directly, apart from the click and blocking handled
        /// through _profileButton.
        /// </summary>
        private void Profile_btn_Up()
        {
            _profile_btn.StateMachine.SendEvent("up");
        }

        private Task Profile_btn_Up_Async()
        {
            return SendEventAsync(_profile_btn, "up");
        }

        private void Profile_btn_Disabled()
        {
            _profile_btn.StateMachine.SendEvent("disabled");
        }

        private Task Profile_btn_Disabled_Async()
        {
            return SendEventAsync(_profile_btn, "disabled");
        }

        /// <summary>
        /// Reset uses this to return the friendship check to its "default" state.
        /// </summary>
        private void Friends_check_Default()
        {
            _friends_check.StateMachine.SendEvent("default");
        }

        private Task Friends_check_Default_Async()
        {
            return SendEventAsync(_friends_check, "default");
        }

        /// <summary>
        /// Reached through SetFriendshipAccepted; the event name sent is exactly "friends_cheked".
        /// </summary>
        private void Friends_check_FriendsCheked()
        {
            _friends_check.StateMachine.SendEvent("friends_cheked");
        }

        private Task Friends_check_FriendsCheked_Async()
        {
            return SendEventAsync(_friends_check, "friends_cheked");
        }

        /// <summary>
        /// Lookups run from parent to child, because each FindById searches inside the node found
        /// just before it; the base initialization runs last, after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _menu_container = _rootNode.FindById<ControlNode>("menu_container");
            _menu = _menu_container.FindById<LinearLayoutGroupNode>("menu");
            // The button rows and the header bounds are all children of this layout group.
            _button_count = _menu.FindById<LinearLayoutGroupNode>("button_count");

            _control_8 = _button_count.FindById<ControlNode>("control_8");
            _control_7 = _button_count.FindById<ControlNode>("control_7");
            _control_6 = _button_count.FindById<ControlNode>("control_6");
            _control_5 = _button_count.FindById<ControlNode>("control_5");
            _control_4 = _button_count.FindById<ControlNode>("control_4");
            _control_3 = _button_count.FindById<ControlNode>("control_3");
            _control_2 = _button_count.FindById<ControlNode>("control_2");
            _control_1 = _button_count.FindById<ControlNode>("control_1");
            _control_0 = _button_count.FindById<ControlNode>("control_0");
            // The header bounds sit beside the button rows, and GetBoundingRect uses their width
            // and height.
            _header_bounds = _button_count.FindById<ControlNode>("header_bounds");
            _profile_btn = _header_bounds.FindById<ButtonNode>("profile_btn");

            // Every row names its button "chat_btn", so each lookup is scoped to its own control
            // node to get the right one.
            _control_8_chat_btn = _control_8.FindById<ButtonNode>("chat_btn");
            _control_7_chat_btn = _control_7.FindById<ButtonNode>("chat_btn");
            _control_6_chat_btn = _control_6.FindById<ButtonNode>("chat_btn");
            _control_5_chat_btn = _control_5.FindById<ButtonNode>("chat_btn");
            _control_4_chat_btn = _control_4.FindById<ButtonNode>("chat_btn");
            _control_3_chat_btn = _control_3.FindById<ButtonNode>("chat_btn");
            _control_2_chat_btn = _control_2.FindById<ButtonNode>("chat_btn");
            _control_1_chat_btn = _control_1.FindById<ButtonNode>("chat_btn");
            _control_0_chat_btn = _control_0.FindById<ButtonNode>("chat_btn");

            // Only control_6's button has an icon node.
            _icon = _control_6_chat_btn.FindById<ControlNode>("icon");
            _friends_check = _profile_btn.FindById<ControlNode>("friends_check");
            // The avatar placeholder and the friends check both live inside the profile button.
            _avatar = _profile_btn.FindById<ContainerNode>("avatar");

            // Rows 8, 5 and 1 use multiline text nodes and the rest use single-line ones; the
            // field types must match the node types in the scene.
            _control_8_chat_btn_btn_txt = _control_8_chat_btn.FindById<MultilineBitmapTextNode>("btn_txt");
            _control_7_chat_btn_btn_txt = _control_7_chat_btn.FindById<BitmapTextNode>("btn_txt");
            _control_6_chat_btn_btn_txt = _control_6_chat_btn.FindById<BitmapTextNode>("btn_txt");
            _control_5_chat_btn_btn_txt = _control_5_chat_btn.FindById<MultilineBitmapTextNode>("btn_txt");
            _control_4_chat_btn_btn_txt = _control_4_chat_btn.FindById<BitmapTextNode>("btn_txt");
            _control_3_chat_btn_btn_txt = _control_3_chat_btn.FindById<BitmapTextNode>("btn_txt");
            _control_2_chat_btn_btn_txt = _control_2_chat_btn.FindById<BitmapTextNode>("btn_txt");
            _control_1_chat_btn_btn_txt = _control_1_chat_btn.FindById<MultilineBitmapTextNode>("btn_txt");
            // FindAllById returns every "btn_txt" under control_0's button, so this field holds a
            // collection.
            _control_0_chat_btn_btn_txt = _control_0_chat_btn.FindAllById<BitmapTextNode>("btn_txt");

            // The username node sits inside friends_check, so it is part of the friendship check's
            // display.
            _username = _friends_check.FindById<TtfTextNode>("username");

            base.InitializeComponents();
        }
    }
}
