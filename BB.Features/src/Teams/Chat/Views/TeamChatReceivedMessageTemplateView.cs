/*
 * A chat message item received from another member, which adds the member's name and an avatar
 * button to the shared message item. SetData keeps the model so that a later avatar click can
 * report it, sets the name, and passes the rest to SetMessageData.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Layouts.Elements;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatReceivedMessageTemplateView : TeamChatMessageTemplateViewBase, IDataView<TeamChatReceivedMessageModel>
    {
        /// <summary>
        /// The event starts with an empty handler, so it can be raised without a null check even
        /// when it has no subscribers.
        /// </summary>
        public event System.Action<TeamChatReceivedMessageTemplateView, TeamChatReceivedMessageModel> AvatarClicked = delegate { };
        private readonly AbstractTextRendererNode _nameNode;
        private TeamChatReceivedMessageModel _model;
        
        public TeamChatReceivedMessageTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory) : base(rootNode, contentManager, avatarViewFactory, avatarViewModelFactory)
        {
            _nameNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("userNameTxt");
            var avatarButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("avatar_btn");
            avatarButton.Clicked += () =>
            {
                // Reports the model from the latest SetData, which is still null if the button is
                // clicked before any data is set.
                AvatarClicked(this, _model);
            };
            TooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");
        }
        
        public void SetData(TeamChatReceivedMessageModel model, int tag = 0)
        {
            _model = model;
            _nameNode.SetText(model.MemberName ?? "");
            SetMessageData(model);
        }
        public ContainerNode TooltipPlaceholder { get; }
    }
}
