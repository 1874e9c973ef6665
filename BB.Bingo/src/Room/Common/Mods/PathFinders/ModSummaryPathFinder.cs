/*
 * Finds a modifier's summary path from the first resolver, in array order, that claims it, and
 * returns an empty result when none does.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;
using Core;

namespace BB.Bingo.Room.Common.Mods.PathFinders
{
    public class ModSummaryPathFinder : IModSummaryPathFinder
    {
        private readonly IModSummaryPathResolver[] _summaryPathResolvers;

        public ModSummaryPathFinder(IModSummaryPathResolver[] summaryPathResolvers)
        {
            _summaryPathResolvers = summaryPathResolvers;
        }

        /// <summary>
        /// There is no fallback table here, so the resolvers are the only source of summary paths.
        /// </summary>
        public OperationResult<string> FindModSummaryPath(BingoModifiers mod)
        {
            foreach (var pathResolver in _summaryPathResolvers)
            {
                if (pathResolver.TryResolveModSummaryPath(mod, out var result))
                {
                    return new OperationResult<string>(result);
                }
            }

            return new OperationResult<string>();
        }
    }
}
