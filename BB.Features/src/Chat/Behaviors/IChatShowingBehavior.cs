using BB.Features.Chat.Views;
using System;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Behaviors
{
    /// <summary>
    /// Controls how the chat and its button are shown; disposing it releases both.
    /// </summary>
    public interface IChatShowingBehavior : IDisposable
    {
        IChatView   Chat { get; }
        IChatButton ChatButton { get; }

        /// <summary>
        /// When false, the chat button is not notified about new messages.
        /// </summary>
        bool CanNotify { get; }

        /// <summary>
        /// Has to be called before Show and Hide.
        /// </summary>
        void Create(ContainerNode chatCanvas, ContainerNode widgetContainerNode);

        void Show();
        void Hide();
    }
}
