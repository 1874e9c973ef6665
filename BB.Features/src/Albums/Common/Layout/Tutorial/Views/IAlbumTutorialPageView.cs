/*
 * Tutorial page that raises previous, next and back button events. It moves between steps through
 * an awaitable SetStepAsync that is given both the previous step and the current one. It reports
 * the step count and toggles the previous-step button and the lets-play button.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Tutorial.Views
{
    public interface IAlbumTutorialPageView : IAlbumPageView
    {
        event Action PreviousStepButtonClicked;

        event Action NextStepButtonClicked;

        event Action BackButtonClicked;

        Task SetStepAsync(int previousStep, int currentState);

        void DisablePreviousStepButton();

        void EnablePreviousStepButton();

        void ShowLetsPlayButton();

        void HideLetsPlayButton();

        int GetStepsCount();
    }
}
