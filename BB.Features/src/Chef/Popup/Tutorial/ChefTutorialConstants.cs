/*
 * Shared fade timing, fade strength and next-button id for tutorial steps.
 */
namespace BB.Features.Chef.Popup.Tutorial
{
    internal class ChefTutorialConstants
    {
        public const float DefaultFadeInOutDuration = 500f;
        public const float DefaultFadeAmount = 0.8f;

        public const string NextButtonId = "btn_next";
    }
}
