/*
 * Loading screen with a progress bar container and a support button that is shown on request.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Loading
{
    public interface ILoadingView : IContentView
    {
        event Action SupportClicked;

        ContainerNode ProgressBarContainer { get; }
        void ShowSupportButton();
    }
}
