/*
 * Loads bingo sections, slot sections, or the sections for a map type and city id, each returning
 * a LoadResult.
 */
using System.Threading.Tasks;

namespace BB.App.Map.Sections
{
    public interface IMapInitialLoader
    {
        Task<LoadResult> LoadBingoSectionsAsync();
        Task<LoadResult> LoadSlotSectionsAsync();
        Task<LoadResult> LoadSectionsAsync(MapType mapType, int cityId);
    }
}
