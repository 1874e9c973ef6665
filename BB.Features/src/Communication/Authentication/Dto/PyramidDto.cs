/*
 * Pyramid payload: skin, widget flag, current and old progress bars, collected totals and the
 * mini-game.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PyramidDto
    {
        public string skinName;
        public bool showBcsWidget;
        public PyramidProgressBarDto progressBarCurrent;
        public PyramidProgressBarDto progressBarOld;
        public PyramidCollectedDto collected;
        public PyramidMinigameDto pyramid;
    }
}
