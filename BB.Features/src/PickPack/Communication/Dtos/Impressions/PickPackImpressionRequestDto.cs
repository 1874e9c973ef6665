/*
 * Impression request that names its type as a string, on top of the pick-pack id.
 */
namespace BB.Features.PickPack.Communication.Dtos.Impressions
{
	internal class PickPackImpressionRequestDto : PickPackRequestBaseDto
	{
		public string type;
	}
}
