/*
 * Wraps the loaded node tree for the unlock animation and plays it by moving one named control
 * component to its animated state. The controller awaits the returned task before it completes.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.UnlockAnimation
{
    internal class ChefSecretCategoryUnlockAnimationView : UiControl,
        IChefSecretCategoryUnlockAnimationView
    {
        private readonly IControlComponentHolder _animationControl;

        public ChefSecretCategoryUnlockAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The control is looked up once by id in the constructor, and every PlayAsync call
            // reuses it.
            _animationControl = rootNode.FindById<IControlComponentHolder>("kitchen_fiery_upgrade");
        }

        public Task PlayAsync() => _animationControl.ToStateAsync("category_7_animated");
    }
}
