/*
 * Card discount boost data inside reward options, holding a game link action.
 */
using BB.Features.Communication.User.Dto;

namespace BB.Features.Communication.Rewards.Dto
{
    public class CardDiscountBoostOptionsDto
    {
        public GameLinkActionDto gameLinkAction;
    }
}
