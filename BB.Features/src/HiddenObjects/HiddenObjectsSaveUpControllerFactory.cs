/*
 * Lets the generic save-up factory build HiddenObjectsSaveUpController, passing the
 * create-controller command on to its base.
 */
using BB.Commands;
using BB.Features.SaveUpGame;

namespace BB.Features.HiddenObjects
{
    class HiddenObjectsSaveUpControllerFactory : SaveUpControllerFactory<HiddenObjectsSaveUpController>
    {
        public HiddenObjectsSaveUpControllerFactory(ICreateControllerCommand createControllerCommand)
            : base(createControllerCommand) { }
    }
}
