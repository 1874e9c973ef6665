/*
 * Declares a pause and resume pair for the tiers button's cyclic animation.
 */
namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal interface IChefTiersButtonAnimator
    {
        void PauseCyclicAnimation();
        void ResumeCyclicAnimation();
    }
}
