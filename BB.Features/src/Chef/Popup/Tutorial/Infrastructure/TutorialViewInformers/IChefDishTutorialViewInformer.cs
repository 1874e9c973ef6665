/*
 * Setter-only hook for handing over the dish tutorial view.
 */
using BB.Features.Chef.Popup.Main.Dish;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefDishTutorialViewInformer
    {
        IChefDishTutorialView DishView { set; }
    }
}
