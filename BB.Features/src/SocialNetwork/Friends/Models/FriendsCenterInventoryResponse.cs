/*
 * Server response shape that adds game data, an invitation string and relation entries to the base
 * error response fields.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using BB.Features.Communication.Authentication.Dto;
    using BB.Features.SocialNetwork.Friends.Communication.Models;

    public class FriendsCenterInventoryResponse : FriendsCenterErrorResponse
    {
        public BB.Features.Communication.Authentication.Dto.GameDto data;
        public string invitation;
        public FriendsCenterRelationDto[] relations;
    }
}
