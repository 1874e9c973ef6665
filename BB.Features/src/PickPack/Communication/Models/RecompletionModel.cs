/*
 * Recompletion result: a balance difference and a complete refreshed minigame model.
 */
namespace BB.Features.PickPack.Communication.Models
{
	internal class RecompletionModel
	{
		public readonly int BalanceDiff;
		public readonly PickPackMinigameModel UpdatedData;

		public RecompletionModel(int balanceDiff, PickPackMinigameModel updatedData)
		{
			BalanceDiff = balanceDiff;
			UpdatedData = updatedData;
		}
	}
}
