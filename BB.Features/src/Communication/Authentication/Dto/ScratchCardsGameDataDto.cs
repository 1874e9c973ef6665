/*
 * Theme id, balance, highest available card order and progression for scratch cards. The card
 * order is read as a ScratchCardsCardType value.
 */
using BB.Features.ScratchCards.Communication.Dto;
using BB.Features.ScratchCards.Models;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ScratchCardsGameDataDto
    {
        public int theme_id;
        public int balance;
        public ScratchCardsCardType max_available_card_order;
        public ScratchCardsProgressionDto progression;
    }
}
