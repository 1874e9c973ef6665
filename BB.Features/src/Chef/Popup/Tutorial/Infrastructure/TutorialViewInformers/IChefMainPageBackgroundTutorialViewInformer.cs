/*
 * Setter-only hook for handing over the main page background tutorial view.
 */
using BB.Features.Chef.Popup.Main.Background;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    internal interface IChefMainPageBackgroundTutorialViewInformer
    {
        IChefMainPageBackgroundTutorialView MainPageBackground { set; }
    }
}
