/*
 * Progress of a quest tile as goal and current counts, copied unchanged into the progress bar
 * model.
 */
namespace BB.Features.QuestsV2.QuestsScreen.Communication.Dtos
{
    internal class TileProgressDto
    {
        public int goal;
        public int current;
    }
}
