using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    /// <summary>
    /// Content view that selects a bet badge by int index.
    /// </summary>
    public interface ICustomBetBadgeView : IContentView
    {
        void SetBadge(int index);
    }
}
