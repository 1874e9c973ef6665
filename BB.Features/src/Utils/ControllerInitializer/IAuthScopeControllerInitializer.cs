using BB.Controllers;

namespace BB.Features.Utils.ControllerInitializer
{
    /// <summary>
    /// Sees the authenticated scope's controller when it initializes.
    /// </summary>
    public interface IAuthScopeControllerInitializer : IControllerInitializer<ControllerBase>
    {
    }
}
