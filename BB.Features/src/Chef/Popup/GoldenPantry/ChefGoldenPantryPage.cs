using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry
{

    class ChefGoldenPantryPage : ChefPageBase, IChefGoldenPantryPage
    {
        private readonly IControlComponentHolder _startAnimationControl;
        private readonly IControlComponentHolder _doorsOpeningAnimationControl;

        /// <summary>
        /// Инициализация экземпляра <see cref="ChefGoldenPantryPage"/>.
        /// </summary>
        /// <param name="rootNode">Корневая нода голдового рецепта Chef.</param>
        /// <param name="contentManager"><see cref="IHierarchicContentManager"/>, который загрузил/создал сцену.</param>
        public ChefGoldenPantryPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // All three nodes are looked up by id once, in the constructor, so the scene must
            // contain them before the page is built.
            LazyMenuContainer = rootNode.FindByIdAndVerify<ContainerNode>("lazy_menu_states");
            _startAnimationControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("start_animation");
            _doorsOpeningAnimationControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("doors");
        }

        public ContainerNode LazyMenuContainer { get; }

        /// <summary>
        /// Дождаться пока экран будет виден и полностью настроен.
        /// </summary>
        /// <inheritdoc cref="StateUtils.WaitForStateAsync"/>
        public System.Threading.Tasks.Task WaitForPageShowedAsync()
        {
            // Uses BecameIfIs, unlike the doors wait, so the start animation is waited out even
            // when its control is already in "default".
            return StateUtils.WaitForStateAsync(_startAnimationControl, "default", WaitForStateCondition.BecameIfIs);
        }

        /// <summary>
        /// Дождаться когда двери откроются.
        /// </summary>
        /// <inheritdoc cref="StateUtils.WaitForStateAsync"/>
        public System.Threading.Tasks.Task WaitForDoorsOpenedAsync()
        {
            // IsOrBecameIfNot completes at once if the doors are already in "default", so a repeat
            // show does not hang.
            return StateUtils.WaitForStateAsync(_doorsOpeningAnimationControl, "default", WaitForStateCondition.IsOrBecameIfNot);
        }
    }
}
