using BB.Assets;

namespace BB.Features.RoundResults.View.Components
{
    /// <summary>
    /// A part of a round result popup; the popup finds its parts by their interface.
    /// </summary>
    public interface IRoundResultViewComponent : IContentView
    {
    }
}
