/*
 * Overrides both give methods with empty bodies, so it never raises stars or progress events.
 */
namespace BB.Features.Stars
{
	internal class NullStarsProgressUpdateProcessor : StarsProgressUpdateProcessorBase
	{
		public override void GiveStars(int cityId, long amount)
		{
			// No operation
		}

		public override void GiveProgress(int cityId, int progress)
		{
			// No operation
		}
	}
}
