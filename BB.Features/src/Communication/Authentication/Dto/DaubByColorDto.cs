/*
 * Daub-by-color module: skin name plus settings holding a single isAdditionalWidget flag.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class DaubByColorDto
    {
        public string skinName;

        public DaubByColorSettingsDto settings;
    }

    public class DaubByColorSettingsDto
    {
        public bool isAdditionalWidget;
    }
}
