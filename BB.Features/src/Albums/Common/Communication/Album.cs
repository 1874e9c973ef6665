/*
 * Plain data holder grouping an album's status, prizes, progress, completions, cities, inflow,
 * configuration, sets and recompletion data as public fields.
 */
namespace BB.Features.Albums.Common.Communication
{
    public class Album
    {
        public AlbumStatusDto status;
        public Prizes prizes;
        public Progress progress;
        public Completions completions;
        public object[] cities;
        public Inflow inflow;
        public AlbumConfigDto config;
        public SetConfigDto[] sets;
        public RecompletionDto recompletion;
        public bool tangible_trophy;
    }
}
