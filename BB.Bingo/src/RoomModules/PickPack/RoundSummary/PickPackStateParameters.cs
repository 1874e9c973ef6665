/*
 * Carries what PickPackState needs: grouped item totals and the point values. The base reward list
 * is an empty array, so the pick-pack rewards reach the state only through ItemsModels.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary
{
  internal class PickPackStateParameters : RoundSummaryStateParameters
  {
    public readonly PickPackItemsModel[] ItemsModels;
    public readonly int TotalPoints;
    public readonly int CollectedPoints;
    public readonly int OldPoints;
    public readonly int MaxAvailablePackId;

    public PickPackStateParameters(PickPackItemsModel[] itemsModels,
      int collectedPoints, int totalPoints, int oldPoints, int maxAvailablePackId) 
      : base(System.Array.Empty<Features.Models.Rewards.RewardModel>())
    {
      ItemsModels = itemsModels;
      CollectedPoints = collectedPoints;
      TotalPoints = totalPoints;
      OldPoints = oldPoints;
      MaxAvailablePackId = maxAvailablePackId;
    }
  }
}
