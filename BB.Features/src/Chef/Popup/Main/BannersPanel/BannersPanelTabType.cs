/*
 * Banner panel tabs; None aliases Unknown, so both equal zero.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    public enum BannersPanelTabType
    {
        Unknown,
        Mission,
        Garden,
        LeaderBoard,
        Slider,
        None = Unknown
    }
}
