/*
 * Shared pack display inherited by both IPackView and IRevealingPackView. It covers price,
 * progress as current and max, purchase type, a benefit badge, a promo reset and a container node
 * for rarity conversion.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface IPackViewBase : IContentView
    {
        ContainerNode RarityConversionNode { get; }

        void SetPrice(int price);
        void SetProgress(int current, int max);
        void SetPurchaseType(PackPurchaseType type);
        void SetBenefitBadge(IBenefitBadgeView badgeView);
        void ResetPromos();
    }
}
