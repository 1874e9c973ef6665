/*
 * Loading bar that is shown or hidden directly, or shown for the life of a returned IDisposable.
 */
using System;

namespace BB.Features.Views.Components
{
    public interface ILoadingBarComponent
    {
        void Show();

        void Hide();

        IDisposable ShowLoadingComponent();
    }
}
