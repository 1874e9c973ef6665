/*
 * Declares an empty gift-expired model with no fields or members.
 */
namespace BB.Features.GiftCenter.Models
{
    public class GiftExpiredModel
    {
    }
}
