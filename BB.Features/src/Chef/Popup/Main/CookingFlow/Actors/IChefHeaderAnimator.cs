/*
 * Header animator contract with awaitable show, hide and disappear steps and the node that
 * progress flies to.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    internal interface IChefHeaderAnimator
    {
        public ContainerNode FlyProgressDestinationNode { get; }
        public Task ShowAsync();
        public Task HideAsync();

        public Task DisappearAsync();
    }
}
