/*
 * Badge on a pack that shows an integer amount.
 */
using BB.Assets;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface IBenefitBadgeView : IContentView
    {
        void SetAmount(int amount);
    }
}
