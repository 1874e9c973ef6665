/*
 * Builds the symbols and hints content views for a theme at a size the caller gives, and returns
 * them synchronously.
 */
namespace BB.Features.HiddenObjects.Common.Resources
{
    using BB.Assets;
    using Monosyne;

    public interface IHiddenObjectsRewardViewFactory
    {
        IContentView CreateSymbolsView(int themeId, Size size);

        IContentView CreateHintsView(int themeId, Size size);
    }
}
