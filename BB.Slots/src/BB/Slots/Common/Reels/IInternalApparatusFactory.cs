/*
 * Creates an apparatus from an ApparatusParams object.
 */
namespace BB.Slots.Common.Reels
{
    internal interface IInternalApparatusFactory
    {
        IApparatus Create(ApparatusParams parameters);
    }
}
