/*
 * Builds ColoringSaveUpController instances through the generic save-up factory base, which is
 * given the controller-creation command.
 */
namespace BB.Features.Coloring
{
    using BB.Commands;
    using BB.Features.SaveUpGame;

    internal class ColoringSaveUpControllerFactory : SaveUpControllerFactory<ColoringSaveUpController>
    {
        public ColoringSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
            : base(createControllerCommand)
        { }
    }
}
