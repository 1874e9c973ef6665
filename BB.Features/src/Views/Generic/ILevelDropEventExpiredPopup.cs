using BB.Assets;
using Monosyne;

namespace BB.Features.Views.Generic
{
    /// <summary>
    /// The popup shown when a level drop event has expired.
    /// </summary>
    public interface ILevelDropEventExpiredPopup : IContentViewWithResult<Unit>
    {
    }
}
