/*
 * Setter-only hook for handing over the garden button tutorial view.
 */
using BB.Features.Chef.Popup.Main.Navigation;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefGardenButtonTutorialViewInformer
    {
        IChefGardenButtonTutorialView GardenButton { set; }
    }
}
