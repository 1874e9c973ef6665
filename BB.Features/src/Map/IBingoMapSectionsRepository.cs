/*
 * Read-only dictionary of map section models keyed by integer.
 */
using System.Collections.Generic;

namespace BB.Features.Map
{
    public interface IBingoMapSectionsRepository
    {
        IReadOnlyDictionary<int, MapSectionModel> BingoSections { get; }
    }
}
