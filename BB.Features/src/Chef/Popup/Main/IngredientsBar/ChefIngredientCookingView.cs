/*
 * Shows one ingredient during cooking: an image placeholder for the ingredient picture and a state
 * holder that plays a fly or idle animation. SetupFlyAnimation builds the fly state name and
 * stores it, and GetCurrentFlyAnimationDuration and PlayFlyAnimationAsync both read that stored
 * name, so setup must come first. WithIngredientPath returns the same view, so a caller can set
 * the picture and keep going in one expression.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientCookingView : UiControl,IChefIngredientCookingView
    {
        private readonly ImageIndicator _image;
        private readonly IControlComponentHolder _animationStates;
        private string _flyingAnimationState;
        
        /// <inheritdoc />
        public ChefIngredientCookingView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader) :
            base(rootNode, contentManager)
        {
            _image = new ImageIndicator(rootNode, "ingredient_plc", remoteResourceLoader);
            _animationStates = rootNode.FindById<IControlComponentHolder>("fly_ingredient");
        }

        /// <inheritdoc />
        public void SetupFlyAnimation(bool isOdd, int animationIndex)
        {
            var flyStateOddness = isOdd ? "odd" : "even";
            // The name combines parity and index: isOdd true with animationIndex 2 gives
            // "fly_odd_2", and false with 0 gives "fly_even_0".
            _flyingAnimationState = $"fly_{flyStateOddness}_{animationIndex}";
        }

        /// <inheritdoc />
        public float GetCurrentFlyAnimationDuration()
        {
            return _animationStates.FindStateDuration(this._flyingAnimationState);
        }

        /// <inheritdoc />
        public Task PlayFlyAnimationAsync()
        {
            return _animationStates.ToStateAsync(_flyingAnimationState);
        }

        /// <inheritdoc />
        public Task PlayIdleAnimationAsync()
        {
            return _animationStates.ToStateAsync("idle");
        }
        
        /// <inheritdoc />
        public IChefIngredientCookingView WithIngredientPath(string path)
        {
            _image.SetPath(path);
            return this;
        }
    }
}
