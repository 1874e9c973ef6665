/*
 * Setter-only hook for handing over the ingredients bar tutorial view.
 */
using BB.Features.Chef.Popup.Main.IngredientsBar;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefIngredientsBarTutorialViewInformer
    {
        IChefIngredientsBarTutorialView IngredientsBar { set; }
    }
}
