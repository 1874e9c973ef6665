/*
 * Immutable stage progress after a sticker card: stage id, current value and whether the stage is
 * now completed.
 */
namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class UpdatedStageProgressModel
	{
		public readonly int Id;
		public readonly int CurrentValue;		
		public readonly bool IsCompleted;

		public UpdatedStageProgressModel(int id, int currentValue, bool isCompleted)
		{
			Id = id;
			CurrentValue = currentValue;
			IsCompleted = isCompleted;
		}
	}
}
