/*
 * Loads free-cell dauber views through the shared view provider base, using the path carried in a
 * FreeCellDauberViewProviderId as the resource path.
 */
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Inventory;
using BB.Features.Resources;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public class FreeCellDauberViewProvider : ViewProviderBase<FreeCellDauberViewProviderId, ICustomDauberView>, IFreeCellDauberViewProvider
    {
        public FreeCellDauberViewProvider(ICreateResourceCommand createResourceCommand) : base(createResourceCommand)
        {
        }

        protected override string GetViewPath(FreeCellDauberViewProviderId id) => id.Path;
    }

    /// <summary>
    /// Key that pairs a dauber path with a color. Two keys are equal only when both the path and
    /// the color match.
    /// </summary>
    public class FreeCellDauberViewProviderId
    {
        public readonly string Path;
        private readonly Monosyne.Color _color;

        public FreeCellDauberViewProviderId(string path, Monosyne.Color color)
        {
            Path = path;
            _color = color;
        }

        /// <summary>
        /// Hashes only Path, which stays consistent with Equals because equal keys always share a
        /// path. Keys that differ only by color land in the same bucket.
        /// </summary>
        public override int GetHashCode() => Path.GetHashCode();

        public override bool Equals(object obj)
        {
            if (!(obj is FreeCellDauberViewProviderId id))
            {
                return false;
            }

            return id.Path == Path && id._color.Equals(_color);
        }
    }
}
