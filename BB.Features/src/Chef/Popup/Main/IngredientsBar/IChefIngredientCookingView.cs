/*
 * Declares an ingredient content view used during cooking. Its fly animation is set up from an
 * odd-or-even flag and an index, and its current fly duration can be read as a float. The fly and
 * idle animations are awaitable.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal interface IChefIngredientCookingView : IContentView, IDisposableOwner
    {
        void SetupFlyAnimation(bool isOdd, int animationIndex);
        float GetCurrentFlyAnimationDuration();

        Task PlayFlyAnimationAsync();

        Task PlayIdleAnimationAsync();

        /// <summary>
        /// sets ingredient image path to load. 
        /// </summary>
        IChefIngredientCookingView WithIngredientPath(string path);
    }
}
