/*
 * Builds a themed craft reward view or market currency view at a given size, each returned as a
 * plain content view.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Craft.Common.Resources
{
    public interface ICraftRewardViewFactory
    {
        IContentView CreateCraftRewardView(string themeName, Size size);
        IContentView CreateCraftMarketCurrencyView(string themeName, Size size);
    }
}
