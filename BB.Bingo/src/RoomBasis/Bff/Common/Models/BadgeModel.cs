/*
 * Immutable badge type and id. Empty is one shared instance with type None and id -1, standing for
 * no badge.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class BadgeModel
    {
        public static readonly BadgeModel Empty = new BadgeModel(BffBadgeType.None, -1);
        public readonly BffBadgeType Type;
        public readonly int Id;

        public BadgeModel(BffBadgeType type, int id)
        {
            Type = type;
            Id = id;
        }
    }
}
