/*
 * Clouds view: play, hide asynchronously, and show or hide an error message whose retry is
 * reported by RetryClicked.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Map.Views
{
    public interface ICloudsView : IContentView
    {
        event Action RetryClicked;

        void Play();

        Task HideAsync();

        void ShowErrorMessage(string message, string buttonText);
        void HideErrorMessage();
    }
}
