/*
 * Finds the main page's placeholder containers by id under a given scene node and exposes them as
 * properties. The same object serves as both the resolver and the provider interface. The three
 * header placeholders are searched only inside the "headers_alignment" container. Initialize must
 * run before consumers read a property, because until then each property is null; Deinitialize
 * sets the listed properties back to null.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders
{
    internal class ChefMainPagePlaceholderResolver : IChefMainPagePlaceholderResolver, IChefMainPagePlaceholderProvider
    {
        public ContainerNode MenuPlaceholder { get; private set; }
        public ContainerNode BannersPanelPlaceholder { get; private set; }
        public ContainerNode BackgroundPlaceholder { get; private set; }
        public ContainerNode CookingPopupPlaceholder { get; private set; }
        public ContainerNode OverlayPlaceholder { get; private set; }
        public ContainerNode RegularHeaderPlaceholder { get; private set; }
        public ContainerNode SecretCategoryHeaderPlaceholder { get; private set; }
        public ContainerNode CookOffChallengeHeaderPlaceholder { get; private set; }
        public ContainerNode SecretCategoryUnlockAnimationPlaceholder { get; private set; }
        public ContainerNode TiersButtonPlaceholder { get; private set; }
        public ContainerNode SpecialDishLogoPlaceholder { get; private set; }

        /// <summary>
        /// Virtual so that a subclass can resolve more placeholders; each lookup uses plain
        /// FindById rather than a verified lookup.
        /// </summary>
        public virtual void Initialize(AbstractNode node)
        {
            MenuPlaceholder = node.FindById<ContainerNode>("panel_placeholder");
            BannersPanelPlaceholder = node.FindById<ContainerNode>("special_dish_plc");
            BackgroundPlaceholder = node.FindById<ContainerNode>("bg_plc");
            CookingPopupPlaceholder = node.FindById<ContainerNode>("popup_placeholder");
            OverlayPlaceholder = node.FindById<ContainerNode>("overlay_placeholder");
            SecretCategoryUnlockAnimationPlaceholder = node.FindById<ContainerNode>("kitchen_fiery_upgrade_placeholder");
            TiersButtonPlaceholder = node.FindById<ContainerNode>("tier_center");
            SpecialDishLogoPlaceholder = node.FindById<ContainerNode>("special_area");

            // Header placeholders are looked up inside this container, so ids with the same name
            // elsewhere on the page are not picked up.
            var headerLayoutPlaceholder = node.FindById<ContainerNode>("headers_alignment");
            RegularHeaderPlaceholder = headerLayoutPlaceholder.FindById<ContainerNode>("regular_header_placeholder");
            SecretCategoryHeaderPlaceholder = headerLayoutPlaceholder.FindById<ContainerNode>("secret_header_placeholder");
            CookOffChallengeHeaderPlaceholder = headerLayoutPlaceholder.FindById<ContainerNode>("cook_off_header_placeholder");
        }

        /// <summary>
        /// Sets each property assigned below back to null, which drops the node references taken in
        /// Initialize.
        /// </summary>
        public virtual void Deinitialize()
        {
            MenuPlaceholder = null;
            BannersPanelPlaceholder = null;
            BackgroundPlaceholder = null;
            CookingPopupPlaceholder = null;
            OverlayPlaceholder = null;
            SecretCategoryUnlockAnimationPlaceholder = null;
            RegularHeaderPlaceholder = null;
            SecretCategoryHeaderPlaceholder = null;
            CookOffChallengeHeaderPlaceholder = null;
            SpecialDishLogoPlaceholder = null;
        }
    }
}
