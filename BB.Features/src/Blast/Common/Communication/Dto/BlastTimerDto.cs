/*
 * A timer's type code and its end date, stored as a long.
 */
namespace BB.Features.Blast.Common.Communication.Dto
{
    public class BlastTimerDto
    {
        public int type;

        public long date_end;
    }
}
