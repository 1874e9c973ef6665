/*
 * Stage progress sent after a card: stage id, current value and completion flag.
 */
namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class UpdatedStageProgressDto
	{
		public int id;
		public int current;
		public bool isCompleted;
	}
}
