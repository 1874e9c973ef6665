/*
 * Filled from the bingo_apple key: skin name and a boost-active flag.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class HiddenItemsDto
    {
        public string skinName;
        
        public bool isBoostActive;
    }
}
