/*
 * Creates an apparatus from its apparatus model.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Reels
{
    internal interface IApparatusFactory
    {
        IApparatus CreateApparatus(ApparatusModel model);
    }
}
