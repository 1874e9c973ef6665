/*
 * Registers RewardGlyphViewProvider as the container's ICustomGlyphViewProvider, so custom glyphs
 * are drawn as reward views.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.CustomGlyph.Composition
{
    public class CustomGlyphModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ICustomGlyphViewProvider, Rewards.RewardGlyphViewProvider>();
         }
    }
}
