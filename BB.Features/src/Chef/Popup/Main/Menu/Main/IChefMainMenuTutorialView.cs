/*
 * Declares tutorial hooks on the main menu. The menu highlight and the highlight of one dish by id
 * return IDisposable handles the caller owns. It also has a cancellable awaitable wait for a click
 * on a dish, and a direct click on a dish by id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMainMenuTutorialView
    {
        IDisposable HighlightMenu(DedicatedRenderNode dedicatedRenderer);
        IDisposable HighlightDish(DedicatedRenderNode dedicatedRenderer, int dishId);

        Task WaitForClickOnDishAsync(
            DedicatedRenderNode dedicatedRenderer, 
            int dishId,
            CancellationToken token);
        
        void ClickOnDish(int dishId);
    }
}
