/*
 * Numbered from 1, so the default value 0 names no item type.
 */
namespace BB.Features.Blast.Common.Models
{
    public enum BlastItemType
    {
        Normal = 1,
        Big = 2,
        Super = 3, 
        Mega = 4
    }
}
