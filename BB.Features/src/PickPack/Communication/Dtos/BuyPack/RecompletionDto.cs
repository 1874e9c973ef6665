/*
 * Recompletion result: a balance difference plus a full refreshed data response.
 */
using BB.Features.PickPack.Communication.Dtos.GetData;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class RecompletionDto
	{
		public int balanceDiff;
		public GetDataResponse updatedData;
	}
}
