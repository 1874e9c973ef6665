/*
 * Holds three static version text entries, each constructed from three d.hb values in the order
 * shown.
 */
namespace lornerex.NorvaBex.Core
{
    internal static class VersionNotes
    {
        public static lornerex.App.bbVersionText Entry1 = new lornerex.App.bbVersionText(d.hb.돊(), d.hb.뎢(), d.hb.뎬());

        public static lornerex.App.bbVersionText Entry2 = new lornerex.App.bbVersionText(d.hb.뎖(), d.hb.덯(), d.hb.덴());

        public static lornerex.App.bbVersionText Entry3 = new lornerex.App.bbVersionText(d.hb.뎅(), d.hb.뎑(), d.hb.돃());
    }
}
