/*
 * Supplies the tiers button tutorial view through a set-only TierButton property.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers
{
    using BB.Features.Chef.Popup.Main.TiersButton;

    internal interface IChefTiersButtonTutorialViewInformer
    {
        IChefTiersButtonTutorialView TierButton { set; }
    }
}
