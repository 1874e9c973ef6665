/*
 * Shared base for sent and received chat message items. The constructor finds the message text and
 * avatar container, sets the text markup, extracts the node's layers as the item's Views, creates
 * an avatar view sized to the container and adds it, then builds the footer that shows the posting
 * time. Subclasses call SetMessageData from their SetData; it fills the text and time, recomputes
 * ItemSize from the main layout and updates the avatar. Position and GetRelativePosition expose
 * the root node's placement to the scrollable list.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.Chat.Common.Views;
using BB.Features.Teams.Chat.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Layouts.Elements;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Teams.Chat.Views
{
    public abstract class TeamChatMessageTemplateViewBase : UiControl, ITeamChatTemplateView, IScrollableListComponentElement
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly MultilineTtfTextNode _messageText;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;
        private readonly ContainerNode _avatarContainer;
        private readonly TeamChatMessageFooterComponent _messageFooterComponent;

        protected TeamChatMessageTemplateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager)
        {
            _messageText = _rootNode.FindByIdAndVerify<MultilineTtfTextNode>(TeamChatAndGiftRequestConfig.Id.Message);
            _avatarContainer = rootNode.FindByIdAndVerify<ContainerNode>(TeamChatAndGiftRequestConfig.Id.ChatAvatar);
            _messageText.TextBlockRenderer.MarkupCreator = MarkUpCollection.DefaultMarkup[1];
            rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;
            _avatarViewModelFactory = avatarViewModelFactory;

            // The avatar view is created once per item and reused across SetMessageData calls;
            // only its view model changes.
            _userAvatarView = avatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);
            _messageFooterComponent = new TeamChatMessageFooterComponent(contentManager, rootNode);
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize { get; private set; }
        
        protected void SetMessageData(ITeamChatTableMessageTemplateModel model)
        {
            _messageText.SetText(model.Message);
            _messageFooterComponent.SetPostedAt(model.PostedAt);

            // The layout is measured after the text and time are set, so the preferred size
            // includes them; the int casts truncate fractions.
            var mainLayout = _rootNode.FindById<LinearLayoutGroupNode>(TeamChatAndGiftRequestConfig.Id.MainLayout);
            mainLayout.AbstractLayoutGroup.GetElementInfo(out ElementInfo info);
            var height = (int) info.Height.PrefferedSize;
            var width = (int) info.Width.PrefferedSize;
            // itemSize стали делать всякий раз при переиспользовании фрейма
            ItemSize = new Size(width, height);

            // With a null AvatarModel the avatar keeps whatever view model it had, including one
            // from an earlier message shown in this reused item.
            if (model.AvatarModel != null)
            {
                _userAvatarView.ViewModel = _avatarViewModelFactory.Create(model.AvatarModel);
            }
        }
        
        protected override void OnDispose()
        {
            // Layers that have a parent are detached without being disposed; layers without a
            // parent are disposed.
            foreach (var view in _views)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent();
                    continue;
                }

                view.Dispose();
            }
            
            _avatarContainer.RemoveChild(_userAvatarView);
            _userAvatarView.DisposeIfNotNull();
            base.OnDispose();
        }

        public Vector2D Position => _rootNode.TransformModel.Position;

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }
    }
}
