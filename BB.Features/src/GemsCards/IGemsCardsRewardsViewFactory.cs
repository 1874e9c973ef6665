/*
 * Builds a gems cards rewards view from a skin name and a size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.GemsCards {
    public interface IGemsCardsRewardsViewFactory {
        IContentView Create(string skinName, Size size);
    }
}
