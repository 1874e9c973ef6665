/*
 * Declares tutorial hooks on the dish view. The two highlights return IDisposable handles that the
 * caller owns. The awaitable make-button click wait takes a callback and a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefDishTutorialView
    {
        IDisposable HighlightMakeButton(DedicatedRenderNode dedicatedRenderer);

        IDisposable HighlightMakeButtonAndDish(DedicatedRenderNode dedicatedRenderer);

        Task WaitForClickOnMakeButtonAsync(Action onClick, CancellationToken token);
    }
}
