/*
 * Groups a wheel's wedges with its wheel type and a hash string; all fields stay publicly writable
 * after construction.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class WheelConfigurationModel
	{
		public WheelType Type;
		public WedgeModel[] Wedges;
		public string Hash;

		public WheelConfigurationModel(WheelType type,
			WedgeModel[] wedges,
			string hash)
		{
			Type = type;
			Wedges = wedges;
			Hash = hash;
		}
	}
}
