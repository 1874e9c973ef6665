/*
 * Finds a dauber asset path for a mod by asking the resolvers in array order, and the first that
 * resolves wins. When none resolves, a result built without a value is returned, which callers
 * test through IsCompleted.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public class ModDauberPathFinder : IModDauberPathFinder
    {
        private readonly IModDauberPathResolver[] _dauberPathResolvers;

        public ModDauberPathFinder(IModDauberPathResolver[] dauberPathResolvers)
        {
            _dauberPathResolvers = dauberPathResolvers;
        }

        public OperationResult<string> FindModDauberPath(BingoModifiers mod)
        {
            foreach (var dauberPathResolver in _dauberPathResolvers)
            {
                if (dauberPathResolver.TryResolveModDauberPath(mod, out var path))
                {
                    return new OperationResult<string>(path);
                }
            }
            return new OperationResult<string>();
        }
    }
}
