/*
 * Board status values NotCompleted, Active and Completed, numbered 0, 1 and 2 in order.
 */
using System.Diagnostics.CodeAnalysis;

namespace BB.Features.Blast.Common.Communication.Dto
{
    public enum BlastBoardStatus
    {
        NotCompleted,
        
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        Active,
        Completed
    }
}
