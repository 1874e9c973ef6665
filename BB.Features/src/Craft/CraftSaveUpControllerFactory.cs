/*
 * Supplies the generic save-up controller factory with the command it needs to create
 * CraftSaveUpController instances.
 */
using BB.Commands;

namespace BB.Features.Craft
{
    internal class CraftSaveUpControllerFactory : SaveUpGame.SaveUpControllerFactory<CraftSaveUpController>
    {
        public CraftSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
            : base(createControllerCommand)
        {
        }
    }
}
