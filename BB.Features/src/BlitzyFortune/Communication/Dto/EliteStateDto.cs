/*
 * Elite wheel state as received; the converter copies both flags into EliteStateModel.
 */
namespace BB.Features.BlitzyFortune.Communication.Dto
{
	internal class EliteStateDto
	{
		public bool isEliteWheelUnlocked;
		public bool showUnlockAnimation;
	}
}
