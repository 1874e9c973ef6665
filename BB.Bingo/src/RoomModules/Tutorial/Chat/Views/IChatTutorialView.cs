/*
 * Describes a chat tutorial view that raises StartTutorialButtonClicked, switches between button
 * and tutorial states, resets its animation, and awaits a hand animation.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Tutorial.Chat.Views
{
    internal interface IChatTutorialView : IContentView, IDisposableOwner
    {
        event Action StartTutorialButtonClicked;

        void SetButtonState();

        void SetTutorialState();

        void ResetViewAnimation();

        Task RunHandAnimationAndWaitAsync();
    }
}
