/*
 * Supplies the garden watering tutorial view through a set-only GardenWatering property.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    using Garden.Watering;

    internal interface IChefGardenWateringTutorialViewInformer
    {
        IChefGardenWateringTutorialView GardenWatering { set; }
    }
}
