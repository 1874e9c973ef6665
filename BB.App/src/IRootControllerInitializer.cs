using BB.Features.Utils.ControllerInitializer;

namespace BB.App
{
    /// <summary>
    /// Sees the root controller when it initializes.
    /// </summary>
    internal interface IRootControllerInitializer : IControllerInitializer<RootController>
    {
    }
}
