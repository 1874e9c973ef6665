/*
 * Pairs an aim progress value with a flag telling whether the aim was selected automatically; both
 * are fixed at construction.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerAimSelectionResultModel
    {
        // ReSharper disable once UnassignedField.Global
        public readonly float AimProgress;

        // ReSharper disable once UnassignedField.Global
        public readonly bool AimAutoSelected;

        public WomenSoccerAimSelectionResultModel(float aimProgress, bool aimAutoSelected)
        {
            AimProgress = aimProgress;
            AimAutoSelected = aimAutoSelected;
        }
    }
}
