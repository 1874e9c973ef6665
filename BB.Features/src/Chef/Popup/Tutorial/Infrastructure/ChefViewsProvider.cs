/*
 * Stores one tutorial view reference per slot in plain auto-properties, so a single instance can
 * be handed out as the provider and as each of the ten informer interfaces it implements. Whatever
 * assigns a view through a setter makes it visible to every reader of that same instance. A read
 * before that assignment returns null, and a later assignment silently replaces the earlier view.
 */
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.Watering;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.TiersButton;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    /// <summary>
    /// Just holds IChefTutorialViewInformer and provides them to anyone.
    /// </summary>
    internal class ChefViewsProvider : IChefViewsProvider, IChefMenuTutorialViewInformer, IChefIngredientsBarTutorialViewInformer, IChefGardenButtonTutorialViewInformer,
        IChefMainPageBackgroundTutorialViewInformer, IChefDishTutorialViewInformer, IChefCookCollectShareTutorialViewInformer,
        IChefGardenFieldTutorialViewInformer, IChefGardenWateringTutorialViewInformer, IChefGardenSeedsMenuTutorialViewInformer, IChefTiersButtonTutorialViewInformer
    {
        /// <summary>
        /// There is no validation or change notification, so code that already read the old
        /// reference keeps using it after a new view is assigned.
        /// </summary>
        public IChefMainMenuTutorialView Menu { get; set; }
        public IChefCookCollectShareTutorialView CookCollectShareView { get; set; }
        public IChefMainPageBackgroundTutorialView MainPageBackground { get; set; }
        public IChefIngredientsBarTutorialView IngredientsBar { get; set; }
        public IChefGardenButtonTutorialView GardenButton { get; set; }
        public IChefDishTutorialView DishView { get; set; }
        public IChefGardenFieldTutorialView GardenField { get; set; }
        public IChefGardenWateringTutorialView GardenWatering { get; set; }
        public IChefGardenSeedsMenuTutorialView SeedsMenu { get; set; }
        /// <summary>
        /// Like every other slot, this defaults to null, so readers must check it before use.
        /// </summary>
        public IChefTiersButtonTutorialView TierButton { get; set; }
    }
}
