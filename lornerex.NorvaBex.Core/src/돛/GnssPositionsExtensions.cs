/*
 * Adds a GNSS position built from either of two record types to a GNSSPositions collection, keyed
 * by the record's nn or nr time value cast to MediumTime. Both overloads follow the same steps on
 * parallel fields. They skip the record when that value's 덷() is false. Otherwise they build the
 * position from np's or nt's nk and nl, the no or ns nm value cast to float, and the given source.
 */
namespace 돛
{
    internal static class GnssPositionsExtensions
    {
        public static void AddPosition(this lornerex.NorvaBex.API.Interface.GNSSPositions positions, global::덷.뎧 record, lornerex.NorvaBex.API.Interface.GNSSSource source)
        {
            if (!record.nn.덷()) return;
            lornerex.NorvaBex.API.Interface.GNSSPosition position = new lornerex.NorvaBex.API.Interface.GNSSPosition(record.np.nk, record.np.nl, (float)record.no.nm, source);
            positions.Add((lornerex.NorvaBex.API.Interface.MediumTime)record.nn.돛, position);
        }

        public static void AddPosition(this lornerex.NorvaBex.API.Interface.GNSSPositions positions, global::덷.뎥 record, lornerex.NorvaBex.API.Interface.GNSSSource source)
        {
            if (!record.nr.덷()) return;
            lornerex.NorvaBex.API.Interface.GNSSPosition position = new lornerex.NorvaBex.API.Interface.GNSSPosition(record.nt.nk, record.nt.nl, (float)record.ns.nm, source);
            positions.Add((lornerex.NorvaBex.API.Interface.MediumTime)record.nr.돛, position);
        }
    }
}
