using System;
using BB.Assets;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Messenger;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
    /// <summary>
    /// Chat messages panel with its menu.
    /// </summary>
    public interface IMessagesPanelView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// The position is where the message was clicked and is used to place the menu.
        /// </summary>
        event Action<MessageViewModel, Vector2D> MessageClicked;
        event Action UnselectMessage;

        MessagesDataModel  DataModel { get; }
        /// <summary>
        /// Set only; the binding has to be assigned before the data is shown.
        /// </summary>
        IDataViewBinding   DataViewBinding { set; }

        IMessageMenu MessageMenu { get; }

        bool Enable { get; set; }

        /// <summary>
        /// Reapplied whenever the chat settings change.
        /// </summary>
        void ChangeParameters(int fontSize, bool emoticonsEnabled);
        void ShowMessageMenu(ContainerNode container, MessageModel model, UserAvatarViewModel avatarModel, Vector2D point);
    }
}
