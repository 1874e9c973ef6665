/*
 * Supplies the seeds menu tutorial view through a set-only SeedsMenu property.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    using Garden.SeedsMenu;

    internal interface IChefGardenSeedsMenuTutorialViewInformer
    {
        IChefGardenSeedsMenuTutorialView SeedsMenu { set; }
    }
}
