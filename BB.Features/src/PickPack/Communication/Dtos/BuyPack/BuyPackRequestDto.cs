/*
 * Request body for buying a pack: the base pick-pack id plus the chosen pack's id.
 */
using BB.Features.PickPack.Communication.Dtos.BuyPack;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class BuyPackRequestDto : PickPackRequestBaseDto
	{
		public int packId;
	}
}
