/*
 * Hides and shows the ingredients bar asynchronously and returns its ingredient nodes as an array.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    using System.Threading.Tasks;
    using Monosyne.Scene.V3;

    internal interface IChefIngredientsBarAnimator
    {
        Task HideAsync();
        Task ShowAsync();
        AbstractNode[] GetIngredientsNodes();
    }
}
