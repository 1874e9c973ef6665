using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Main chat window.
    /// </summary>
    public interface IChatView : IContentView, IDisposableOwner
    {
        event Action<ChatTabs> TabChaged;
        event Action           LoginClicked;
        event Action           CloseClicked;
        /// <summary>
        /// Raised with the text the user submits.
        /// </summary>
        event Action<string>   SubmitMessage; 

        /// <summary>
        /// Set only; switches the active tab.
        /// </summary>
        ChatTabs ChatTab { set; }
        ContainerNode Placeholder { get; }
        Size Size { get; }
        IChatSounds Sounds { get; }

        void Show();
        /// <summary>
        /// Animated version of Show.
        /// </summary>
        void AnimatedShow();
        void Hide();

        void Focus();

        /// <summary>
        /// Shows the prompt for a user who needs to log in.
        /// </summary>
        void NeedLogin();

        /// <summary>
        /// Inserts text into the input field, for example an emoticon code.
        /// </summary>
        void InsertText(string text);

        int MessageSmallFontSize { get; }
        int MessageMiddleFontSize { get; }
        int MessageBigFontSize { get; }

        string FontName { get; }

        void StartLoading();
        void StopLoading();

        void ShowDisabledText();
        void HideDisabledText();
    }
}
