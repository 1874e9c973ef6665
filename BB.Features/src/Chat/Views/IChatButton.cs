using System;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Button that opens the chat.
    /// </summary>
    public interface IChatButton
    {
        event Action OpenChat;

        /// <summary>
        /// Signals new activity on the button.
        /// </summary>
        void Notify();
    }
}
