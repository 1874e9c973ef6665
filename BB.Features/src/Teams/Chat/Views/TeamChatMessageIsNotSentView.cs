/*
 * A chat list item for a reply message that failed to send, with buttons to retry or delete it.
 * The constructor finds the message text and the two buttons, wires their clicks, and extracts the
 * node's layers as the item's views. SetData stores the model, shows its text and measures the
 * main layout to set ItemSize. SetActions supplies the callbacks that receive this stored model
 * when a button is clicked.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Teams.Chat.Models;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Glyph;
using Monosyne.Layouts.Elements;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatMessageIsNotSentView : UiControl, ITeamChatTemplateView, IDataView<TeamChatReplyMessageModel>
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly MultilineTtfTextNode _messageText;
        private TeamChatReplyMessageModel _model;
        private Action<TeamChatReplyMessageModel> _retryMessageSend;
        private Action<TeamChatReplyMessageModel> _removeMessageSend;

        public TeamChatMessageIsNotSentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _messageText = _rootNode.FindByIdAndVerify<MultilineTtfTextNode>("messageTxt");
            // The text renderer takes the second entry of the default markup collection, the same
            // entry the sent and received message views use.
            _messageText.TextBlockRenderer.MarkupCreator = MarkUpCollection.DefaultMarkup[1];
            
            var retryButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("message_update_btn");
            retryButton.Clicked += OnRetryButtonClicked;
            var removeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("delete_message_btn");
            removeButton.Clicked += OnRemoveButtonClicked;
            
            // The extracted layers are exposed as Views and also kept so OnDispose can release
            // them.
            rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;
        }

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize { get; private set; }
        public void SetData(TeamChatReplyMessageModel model, int tag = 0)
        {
            _model = model;
            _messageText.SetText(model.Message);

            var mainLayout = _rootNode.FindById<Monosyne.Scene.V3.Layout.LinearLayoutGroupNode>(TeamChatAndGiftRequestConfig.Id.MainLayout);
            // ItemSize comes from the layout's preferred width and height, read after the new text
            // is set and truncated to whole units; for example, a preferred height of 87.6 gives
            // 87.
            mainLayout.AbstractLayoutGroup.GetElementInfo(out ElementInfo info);
            var height = (int)info.Height.PrefferedSize;
            var width = (int)info.Width.PrefferedSize;
            // itemSize стали делать всякий раз при переиспользовании фрейма
            ItemSize = new Size(width, height);
        }

        public void SetActions(Action<TeamChatReplyMessageModel> retryMessageSend, Action<TeamChatReplyMessageModel> removeMessageSend)
        {
            _retryMessageSend = retryMessageSend;
            _removeMessageSend = removeMessageSend;
        }
        
        protected override void OnDispose()
        {
            // A layer still attached to a parent is only detached and not disposed; only layers
            // without a parent are disposed here.
            foreach (var view in _views)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent();
                    continue;
                }

                view.Dispose();
            }

            base.OnDispose();
        }

        private void OnRetryButtonClicked()
        {
            // Clicks before the first SetData are ignored, and a callback not supplied through
            // SetActions is skipped.
            if (_model == null)
            {
                return;
            }

            _retryMessageSend?.Invoke(_model);
        }
        private void OnRemoveButtonClicked()
        {
            if (_model == null)
            {
                return;
            }
            
            _removeMessageSend?.Invoke(_model);
        }
    }
}
