/*
 * Builds caller-sized content views for three reward kinds within a theme: symbols, progress
 * symbol and extra pick.
 */
using Monosyne;
using BB.Assets;

namespace BB.Features.PickCrab.Common.Resources
{
    public interface IPickCrabRewardViewFactory
    {
        IContentView CreateSymbolsRewardView(string themeName, Size size);

        IContentView CreateProgressSymbolRewardView(string themeName, Size size);

        IContentView CreateExtraPickRewardView(string themeName, Size size);
    }
}
