/*
 * Holds the kitchen page's placeholder nodes, found by id under a given node in Initialize and
 * cleared in Deinitialize. The same object serves as resolver for whoever fills it and as provider
 * for code that reads the placeholders.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders {
    internal class ChefKitchenPagePlaceholderResolver : IChefKitchenPagePlaceholderResolver, IChefKitchenPagePlaceholderProvider {
        #region IChefKitchenPagePlaceholderProvider implementation

        /// <summary>
        /// Each placeholder is null before Initialize and after Deinitialize, so readers must run
        /// between the two.
        /// </summary>
        public ContainerNode KitchenMenuPlaceholder { get; private set; }
        public ContainerNode BackgroundPlaceholder { get; private set; }
        public ContainerNode TipsPlaceholder { get; private set; }
        public ContainerNode CookAimationFlyIngredientsPlaceholder { get; private set; }

        #endregion

        public void Initialize(AbstractNode node) {
            KitchenMenuPlaceholder = node.FindById<ContainerNode>("panel_kitchen_placeholder");
            BackgroundPlaceholder = node.FindById<ContainerNode>("bg_plc");
            TipsPlaceholder = node.FindById<ContainerNode>("tips_container");
            CookAimationFlyIngredientsPlaceholder = node.FindById<ContainerNode>("plc_fly_ingr");
        }

        public void Deinitialize() {
            KitchenMenuPlaceholder = null;
            BackgroundPlaceholder = null;
            TipsPlaceholder = null;
            CookAimationFlyIngredientsPlaceholder = null;
        }
    }
}
