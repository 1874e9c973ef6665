/*
 * Declares one awaitable wait for a click on the collect button. It takes a DedicatedRenderNode,
 * an Action and a CancellationToken that lets the caller abandon the wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefCookCollectShareTutorialView
    {
        Task WaitForClickOnCollectButtonAsync(
            DedicatedRenderNode dedicatedRenderer, 
            Action action, 
            CancellationToken token);
    }
}
