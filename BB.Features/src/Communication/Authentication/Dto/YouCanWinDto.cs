/*
 * A skin name plus a flag for showing the aim popup.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class YouCanWinDto
    {
        public string skinName;

        public bool showAimPopup;
    }
}
