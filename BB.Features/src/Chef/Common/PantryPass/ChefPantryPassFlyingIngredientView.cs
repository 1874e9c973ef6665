/*
 * View for one ingredient flying into the pantry basket. Its image comes from a remote path, and
 * its flight is a named state on the "fly_ingredient" holder. SetupFlyAnimation must run before
 * GetCurrentFlyAnimationDuration or PlayFlyAnimationAsync, because both use the state name it
 * builds.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.PantryPass
{
    internal class ChefPantryPassFlyingIngredientView : UiControl
    {
        private readonly ImageIndicator _image;
        private readonly IControlComponentHolder _animationStates;

        private string _flyingAnimationState;

        public ChefPantryPassFlyingIngredientView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            _image = new ImageIndicator(rootNode, "ingredient_plc", remoteResourceLoader);

            _animationStates = rootNode.FindById<IControlComponentHolder>("fly_ingredient");
        }

        public void SetupFlyAnimation(bool isOdd, int animationIndex)
        {
            var parity = isOdd ? "odd" : "even";

            // For example, odd parity with index 2 gives "fly_odd_2", so the template needs a
            // state for every index the animator can ask for.
            _flyingAnimationState = $"fly_{parity}_{animationIndex}";
        }

        public float GetCurrentFlyAnimationDuration()
        {
            return _animationStates.FindStateDuration(_flyingAnimationState);
        }

        public Task PlayFlyAnimationAsync()
        {
            return _animationStates.ToStateAsync(_flyingAnimationState);
        }

        /// <summary>
        /// Returns the same instance, so the call can be chained right after the view is created.
        /// </summary>
        public ChefPantryPassFlyingIngredientView WithIngredientPath(string path)
        {
            _image.SetPath(path);

            return this;
        }
    }
}
