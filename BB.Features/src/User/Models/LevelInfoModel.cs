/*
 * Level experience bounds; RequiredExperience is their span, e.g. 100 to 250 gives 150.
 */
namespace BB.Features.User.Models
{
	public struct LevelInfoModel
	{
		public long Level;
		public long PreviousLevel;
		public long MinExperience;
		public long MaxExperience;
		public long RequiredExperience => MaxExperience - MinExperience;
	}
}
