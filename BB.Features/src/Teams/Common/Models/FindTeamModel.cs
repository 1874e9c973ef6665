/*
 * Immutable search request pairing a search phrase with the offset at which results continue.
 */
namespace BB.Features.Teams.Common.Models
{
    public class FindTeamModel
    {
        public readonly string SearchPhrase;
        public readonly int Offset;

        public FindTeamModel(string searchPhrase, int offset)
        {
            SearchPhrase = searchPhrase;
            Offset = offset;
        }
    }
}
