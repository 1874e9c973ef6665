/*
 * Reports which banner panel tab is current.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IChefFeaturesAreaTabProvider
    {
        BannersPanelTabType GetCurrentTabType();
    }
}
