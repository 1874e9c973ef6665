/*
 * Setter-only hook for handing over the main menu tutorial view.
 */
using BB.Features.Chef.Popup.Main.Menu.Main;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefMenuTutorialViewInformer
    {
        IChefMainMenuTutorialView Menu { set; }
    }
}
