/*
 * Pirate feature payload: skin, widget flag, tooltip, current and old tier numbers and progress
 * bars, plus mini-game data. Old and current pairs allow showing a change.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateDto
    {
        public string skinName;
        public bool showBcsWidget;
        public PirateTooltipDto tooltip;
        public int tierCurrent;
        public int tierOld;
        public PirateProgressBarDto progressBarCurrent;
        public PirateProgressBarDto progressBarOld;
        public PirateMinigameDto miniGame;
    }
}
