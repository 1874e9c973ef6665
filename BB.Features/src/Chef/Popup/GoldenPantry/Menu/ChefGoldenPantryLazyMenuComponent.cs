/*
 * Switches the lazy-menu layout between its "lazy" and "nonlazy" states and exposes its two
 * placeholders. The controller puts the button view into MenuLazyButtonPlaceholder and the created
 * menu into MenuPlaceholder. All three nodes are looked up once, in the constructor.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using AbstractNode = Monosyne.Scene.V3.AbstractNode;

namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    internal class ChefGoldenPantryLazyMenuComponent : IChefGoldenPantryLazyMenuComponent
    {
        private readonly IControlComponentHolder _componentStates;

        public ChefGoldenPantryLazyMenuComponent(AbstractNode rootNode)
        {
            _componentStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("lazy_menu_states");
            MenuPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("panel_placeholder");
            MenuLazyButtonPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("btn_placeholder");
        }

        public ContainerNode MenuPlaceholder { get; }
        public ContainerNode MenuLazyButtonPlaceholder { get; }

        public void ToLazyMode() => _componentStates.ToState("lazy");
        public void ToNonLazyMode() => _componentStates.ToState("nonlazy");
    }
}
