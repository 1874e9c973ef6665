/*
 * Holds two shared resource descriptors, each marked as a physical file and constructed with the
 * flag true.
 */
namespace lornerex.NorvaBex.Core
{
    internal static class CoreResources
    {
        public static lornerex.App.RES_DATA FirstFile = new lornerex.App.RES_DATA(lornerex.App.RES_SOURCE.FILE_PHYSICAL, d.hb.돍(), true);

        public static lornerex.App.RES_DATA SecondFile = new lornerex.App.RES_DATA(lornerex.App.RES_SOURCE.FILE_PHYSICAL, d.hb.뎷(), true);
    }
}
