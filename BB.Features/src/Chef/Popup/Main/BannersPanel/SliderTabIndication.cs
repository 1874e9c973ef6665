/*
 * Slider tab indication states; Live is zero and so the default.
 */
namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal enum SliderTabIndication
    {
        Live,
        Ready,
        ReadyNew,
    }
}
