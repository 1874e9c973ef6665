using System;
using System.Collections.Generic;
using BB.Features.Chat.Moderation.Models;
using BB.Features.Chat.Messenger;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Moderation.Views
{
    /// <summary>
    /// Context menu for a chat message.
    /// </summary>
    public interface IMessageMenu
    {
        event Action<MessageMenuButtonType> ButtonClicked;
        event Action                        ProfileButtonClicked;
        
        /// <summary>
        /// Only the button types present in the dictionary exist in the menu.
        /// </summary>
        IDictionary<MessageMenuButtonType, IMessageMenuButtonComponent> Buttons { get; }
        bool IsActive { get; }
        
        void SetProfileButtonBlocked(bool blocked);
        /// <summary>
        /// Fills the menu for the message's author before it is shown.
        /// </summary>
        void WithData(MessageModel model, UserAvatarViewModel avatarModel);
        void SetFriendshipAccepted();

        /// <summary>
        /// Returns the menu to its initial state before it is reused.
        /// </summary>
        void Reset();
    }
    
    /// <summary>
    /// A single menu button that can carry extra features.
    /// </summary>
    public interface IMessageMenuButtonComponent
    {
        event Action Clicked;

        Rectangle VisibleBounds { get; }

        void Disable();
        void Enable();

        void Show();
        void Hide();

        void SetText(string text);

        /// <summary>
        /// Hit test against the button's visible area.
        /// </summary>
        bool IsInPoint(Point point);

        /// <summary>
        /// The factory receives the button's control node to attach the feature.
        /// </summary>
        void AddFeature(Func<ControlNode, IMessageMenuButtonFeature> featureFactory);
        TFeature GetFeature<TFeature>() where TFeature : class, IMessageMenuButtonFeature;
        /// <summary>
        /// Returns false when no feature of that type has been added.
        /// </summary>
        bool TryGetFeature<TFeature>(out TFeature feature) where TFeature : class, IMessageMenuButtonFeature;
    }
}
