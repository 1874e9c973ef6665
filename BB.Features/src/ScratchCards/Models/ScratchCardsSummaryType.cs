/*
 * Summary kinds numbered from 1; the default value 0 matches none of them.
 */
namespace BB.Features.ScratchCards.Models;

public enum ScratchCardsSummaryType
{
    Additional = 1,
    OnlyAdditional = 2,
    NoWin = 3
}
