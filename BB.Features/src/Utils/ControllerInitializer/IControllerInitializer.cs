/*
 * Declares a contract that receives one controller; the `in` marker lets an initializer for a base
 * controller type serve a derived one.
 */
using BB.Controllers;

namespace BB.Features.Utils.ControllerInitializer
{
    public interface IControllerInitializer<in TController>
        where TController : ControllerBase
    {
        void Initialize(TController controller);
    }
}
