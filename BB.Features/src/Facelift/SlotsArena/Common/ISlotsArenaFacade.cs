/*
 * Maps a read-only list of city models to an array of postcard view models.
 */
namespace BB.Features.Facelift.SlotsArena.Common
{
    using BB.Features.Facelift.SlotsArena.Common.Models;
    using System.Collections.Generic;

    public interface ISlotsArenaFacade
    {
        SlotsArenaPostcardViewModel[] GetSlotPostcardViewModels(IReadOnlyList<SlotsArenaCityModel> citiesModels);
    }
}
