/*
 * Disposable tutorial tooltip with Show and Hide.
 */
namespace BB.Features.Chef.Popup.Garden.Tutorial
{
    using System;

    internal interface IChefGardenTutorialTooltip : IDisposable
    {
        void Show();

        void Hide();
    }
}
