/*
 * Request body for listing bonuses, holding the bonus type ids to filter by as integers.
 */
namespace BB.Features.Bonuses.Dto
{
    public class BonusListRequest
    {
        public int[] bonusTypeIds;
    }
}
