/*
 * Registers ColoringSaveUpControllerFactory as the ISaveUpControllerFactory within the scope named
 * "ColoringGame.Scope".
 */
namespace BB.Features.Coloring.Composition
{
    using Ioc;
    using BB.Features.Composition.Infra;
    using BB.Features.SaveUpGame.Infrastructure;
    using BB.Features.SaveUpGame;

    public class ColoringMetaModule : IScopedCompositionModule
    {
        public string ScopeName => "ColoringGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISaveUpControllerFactory, ColoringSaveUpControllerFactory>();
        }
    }
}
