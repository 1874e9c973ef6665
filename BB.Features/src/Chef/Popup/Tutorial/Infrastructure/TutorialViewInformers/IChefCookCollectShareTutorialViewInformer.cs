/*
 * Setter-only hook through which the cook-collect-share tutorial view is handed over.
 */
using BB.Features.Chef.Popup.Main.Dish;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefCookCollectShareTutorialViewInformer
    {
        IChefCookCollectShareTutorialView CookCollectShareView { set; }
    }
}
