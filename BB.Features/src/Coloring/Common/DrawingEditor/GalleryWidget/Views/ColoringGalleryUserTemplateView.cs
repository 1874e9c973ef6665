/*
 * Renders one user cell of the gallery table; instances come from the pooled cache and are reused
 * across rows. The constructor finds the btn_friend node as both state holder and button, the name
 * text, and an avatar view sized to the avatar_ph placeholder. It also records the cell size from
 * the root's bounds. Each SetData call rebinds the same nodes to a new user.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Views
{
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.ViewModels;
    using BB.Features.User.Avatar;
    using BB.Features.User.Avatar.Views;
    using BB.UI.ModelView;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.MVC;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    internal class ColoringGalleryUserTemplateView : UiControl, IDataView<ColoringGalleryUserViewModel>
    {
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;

        private readonly IControlComponentHolder _userStates;
        private readonly AbstractTextRendererNode _userNameTextNode;
        private readonly IUserAvatarView _userAvatarView;

        private ColoringGalleryUserViewModel _viewModel;

        public ColoringGalleryUserTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory) : base(rootNode, contentManager)
        {
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;

            _userStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_friend");
            _userNameTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_user_name");
            _userAvatarView = CreateAvatarView();

            // The handler reads _viewModel at click time, so it forwards to whichever user was
            // last set; SetData must have run before the first click.
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_friend").Clicked +=
                () => _viewModel.DoClick();

            ItemSize = _rootNode.BoundingRect.Size();
            Views = new GameComponent[] { _rootNode };
        }

        public Size ItemSize { get; }
        public IReadOnlyList<GameComponent> Views { get; }

        /// <summary>
        /// Every node is overwritten on each call because a reused view may still show an earlier
        /// user. The button state is up for users with submitted drawings and up2 otherwise.
        /// </summary>
        public void SetData(ColoringGalleryUserViewModel model, int tag = 0)
        {
            _viewModel = model;

            _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(model.UserModel.AvatarModel, model.UserModel.FrameId);
            _userNameTextNode.SetText(model.UserModel.Name);
            _userStates.ToState(model.UserModel.HasSubmittedDrawings ? "up" : "up2");
        }

        /// <summary>
        /// The avatar view is created once per template, sized to the placeholder's bounds and
        /// added as its child; later users only swap its view model.
        /// </summary>
        private IUserAvatarView CreateAvatarView()
        {
            var avatarPlaceholderNode = _rootNode.FindByIdAndVerify<ContainerNode>("avatar_ph");
            var avatarView = _userAvatarViewFactory.Create(avatarPlaceholderNode.BoundingRect.Size());
            avatarPlaceholderNode.AddChild(avatarView);
            return avatarView;
        }
    }
}
