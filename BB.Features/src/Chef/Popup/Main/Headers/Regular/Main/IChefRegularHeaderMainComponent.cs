/*
 * Declares the main part of the regular header. It exposes its Content node, sets int progress
 * animated or immediately, shows synchronously or asynchronously, hides asynchronously, and is set
 * up from setOrderId. An awaitable call also hides the kitchen part and shows this one.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Actions;

namespace BB.Features.Chef.Popup.Main.Headers.Regular.Main
{
    internal interface IChefRegularHeaderMainComponent
    {
        ContainerNode Content { get; }

        Task SetProgressAnimatedAsync(int endValue);
        Task ShowAsync();
        Task HideAsync();
        void Show();
        void SetProgressImmediately(int value);
        void SetupView(int setOrderId);
        Task HideKitchenAndShowMainAsync();
    }
}
