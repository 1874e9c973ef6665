/*
 * View data for one arena postcard. The asset path and collection come from the city facade, and
 * the players count and arena type come from the grid model.
 */
using BB.Features.Infra;
using BB.Features.Models.Collections;

namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaPostcardViewModel : ViewModelBase
    {
        public string ResourcePath { get; set; }
        public Collection Collection { get; set; }
        public int PlayersCount { get; set; }
        public SlotsArenaCityType SlotsArenaCityType { get; set; }
    }
}
