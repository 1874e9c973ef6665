/*
 * Supplies the garden field tutorial view through a set-only GardenField property.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    using Garden.Field;

    internal interface IChefGardenFieldTutorialViewInformer
    {
        IChefGardenFieldTutorialView GardenField { set; }
    }
}
