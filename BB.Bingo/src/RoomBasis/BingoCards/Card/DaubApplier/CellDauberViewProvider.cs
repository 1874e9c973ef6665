/*
 * Loads custom dauber views by asset path, using a key type that pairs the path with a dauber
 * color.
 */
using BB.Features.Inventory;
using BB.Features.Resources;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public class CellDauberViewProvider : ViewProviderBase<CellDauberViewProviderId, BB.Features.Inventory.CustomDaubers.Views.ICustomDauberView>, ICellDauberViewProvider
    {
        public CellDauberViewProvider(ICreateResourceCommand createResourceCommand)
            : base(createResourceCommand)
        {
        }

        /// <summary>
        /// The base class locates the asset through this path alone; the color plays no part in
        /// finding it.
        /// </summary>
        protected override string GetViewPath(CellDauberViewProviderId id)
        {
            return id.Path;
        }
    }

    public class CellDauberViewProviderId
    {
        public readonly string Path;
        private readonly Monosyne.Color _color;

        public CellDauberViewProviderId(string path, Monosyne.Color color)
        {
            Path = path;
            _color = color;
        }

        /// <summary>
        /// Hashes only the path. This stays consistent with Equals because equal ids always share a
        /// path. Ids that differ only in color share a hash but compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return Path.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as CellDauberViewProviderId;

            if (other != null)
            {
                return other.Path == Path && other._color.Equals(_color);
            }

            return false;
        }
    }
}
