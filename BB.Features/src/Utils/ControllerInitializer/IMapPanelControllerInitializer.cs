using BB.Controllers;

namespace BB.Features.Utils.ControllerInitializer
{
    /// <summary>
    /// Sees the map panel's controller when it initializes.
    /// </summary>
    public interface IMapPanelControllerInitializer : IControllerInitializer<ControllerBase>
    {
    }
}
