using BB.UI.Controls;

namespace BB.Features.Views.Generic
{
    /// <summary>
    /// A plain tooltip with no content of its own beyond its scene.
    /// </summary>
    public interface IGenericTooltip : ITooltip
    {
    }
}
