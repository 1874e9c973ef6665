/*
 * Extends the shared game data with a tutorial flag and current and total counts for levels and
 * boards.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastInfoDto : BlastGameDataDto
    {
        public bool show_tutorial;
        public int level_current;
        public int level_total_amount;
        public int board_current;
        public int board_total_amount;
    }
}
