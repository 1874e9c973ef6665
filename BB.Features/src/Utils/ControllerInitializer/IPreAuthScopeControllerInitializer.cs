using BB.Controllers;

namespace BB.Features.Utils.ControllerInitializer
{
    /// <summary>
    /// Sees the scope controller that runs before login when it initializes.
    /// </summary>
    public interface IPreAuthScopeControllerInitializer : IControllerInitializer<ControllerBase>
    {
    }
}
