/*
 * One table row for a blocked user, showing the name, an avatar and a delete button. The
 * constructor attaches a child avatar view and subscribes the button. SetData puts a model's name,
 * avatar model and remove callback into this row. Clicking delete runs the stored callback.
 * Dispose clears it and releases the avatar view.
 */
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chat.Moderation.Views
{
    [SceneResource("external/features/chat/block_list", "blocked_user.object")]
    public class BlockedUserItem : ScrollSceneItem, IDataView<BlockedUserViewModel>
    {
        private readonly IUserAvatarView _userAvatarView;
        /// <summary>
        /// Holds the current row's callback. It is null before the first SetData and after dispose.
        /// </summary>
        private Action _removeAction;
        private ControlNode _bg;
        private ControlNode _avatar_placeholder;
        private ButtonNode _delete_btn;
        private TtfTextNode _text_name;

        public BlockedUserItem(
            ContainerNode containerNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory) : base(containerNode, contentManager)
        {
            // The avatar view is sized to the placeholder and added as its child. The row's item
            // size is then taken from its whole content bounds.
            _userAvatarView = avatarViewFactory.Create(_avatar_placeholder.BoundingRect.Size());
            _avatar_placeholder.AddChild(_userAvatarView.Content);
            ItemSize = Content.BoundingRect.Size();
            _delete_btn.Clicked += DeleteBtnOnClicked;
        }

        /// <summary>
        /// The null-conditional makes a click do nothing when no callback is set.
        /// </summary>
        private void DeleteBtnOnClicked()
        {
            _removeAction?.Invoke();
        }

        /// <summary>
        /// Replaces the name, avatar model and callback on every call, so a reused row keeps none
        /// of an earlier model's values. The tag is ignored.
        /// </summary>
        public void SetData(BlockedUserViewModel model, int tag = 0)
        {
            _text_name.SetText(model.Model.UserName);
            _userAvatarView.ViewModel = model.AvatarModel;
            _removeAction = model.RemoveAction;
        }

        protected override void OnDispose()
        {
            _removeAction = null;
            // Detaches the avatar content before disposing the avatar view, then lets the base
            // dispose the rest of the row.
            _avatar_placeholder.RemoveChild(_userAvatarView.Content, ComponentRemoveMode.JustRemove);
            _userAvatarView.Dispose();
            base.OnDispose();
        }

        private void Bg_Default()
        {
            _bg.StateMachine.SendEvent("default");
        }

        private Task Bg_Default_Async()
        {
            return SendEventAsync(_bg, "default");
        }

        private void Bg_Hide()
        {
            _bg.StateMachine.SendEvent("hide");
        }

        private Task Bg_Hide_Async()
        {
            return SendEventAsync(_bg, "hide");
        }

        private void Delete_btn_Up()
        {
            _delete_btn.StateMachine.SendEvent("up");
        }

        private Task Delete_btn_Up_Async()
        {
            return SendEventAsync(_delete_btn, "up");
        }

        /// <summary>
        /// Looks up the row's nodes by id under _rootNode before the base runs. The constructor
        /// body then relies on these fields being set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg = _rootNode.FindById<ControlNode>("bg");
            _avatar_placeholder = _rootNode.FindById<ControlNode>("avatar_placeholder");
            _delete_btn = _rootNode.FindById<ButtonNode>("delete_btn");
            _text_name = _rootNode.FindById<TtfTextNode>("text_name");
            base.InitializeComponents();
        }
    }
}
