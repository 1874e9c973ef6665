using BB.Assets;

namespace BB.Features.Badges.Views
{
    /// <summary>
    /// The icon placed into a boost badge's icon slot.
    /// </summary>
    public interface IBoostIconView : IContentView
    {
    }
}
