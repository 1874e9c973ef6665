/*
 * Serialized shape of one binary image; the nullable architecture ids are dropped from the JSON
 * when unset.
 */
namespace BB.App.Crashes.AppCenter.Dto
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
