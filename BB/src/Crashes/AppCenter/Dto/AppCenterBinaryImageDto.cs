/*
 * One binary image of a crash, copied field for field from its metadata.
 */
namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterBinaryImageDto
    {
        public string id;

        public string startAddress;

        public string endAddress;

        public string name;

        public string path;

        public ulong? architectureVariantId;

        public ulong? primaryArchitectureId;
    }
}
