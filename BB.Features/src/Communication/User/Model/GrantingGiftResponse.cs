/*
 * Reports whether granting the gift succeeded, as a single bool flag.
 */
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Quests.Models;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Communication.User.Model
{
    public class GrantingGiftResponse
    {
        public bool success;
    }
}
