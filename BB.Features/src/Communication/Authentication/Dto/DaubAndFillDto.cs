/*
 * Daub-and-fill module: skin name plus a settings object of two bools toggling the round side
 * widget and late bingo.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DaubAndFillDto
    {
        public string skinName;

        public DaubAndFillSettingsDto settings;
    }

    public class DaubAndFillSettingsDto
    {
        public bool isRoundSideWidgetActive;

        public bool isLateBingoActive;
    }
}
