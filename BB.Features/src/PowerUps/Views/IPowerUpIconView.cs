using BB.Assets;

namespace BB.Features.PowerUps.Views
{
    /// <summary>
    /// Icon of a power-up, placed in badges and store tiles.
    /// </summary>
    public interface IPowerUpIconView : IContentView
    {
    }
}
