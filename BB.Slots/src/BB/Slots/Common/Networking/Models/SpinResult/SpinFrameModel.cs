/*
 * Main spin frame: per-cell-group stop positions, optional city progress, reel anticipation,
 * rewards, payline wins and scattered symbols. Each Has property treats null and empty as absent.
 * Scattered symbols count only when the model has at least one cell.
 */
using BB.Features.City.Models;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class SpinFrameModel : FrameModel, ISpinPaylinesInfo
    {
        public int[] CellGroupStops;
        public CityProgressModel CityProgress;
        public ReelAnticipationModel[] Anticipation;

        public bool HasCityProgress => CityProgress != null;
        public bool HasCellGroupStops => !CellGroupStops.IsNullOrEmpty();
        public bool HasPaylines => !Paylines.IsNullOrEmpty();
        public bool HasScatteredSymbols => ScatteredSymbols != null && !ScatteredSymbols.Cells.IsNullOrEmpty();
        public BB.Features.Models.Rewards.RewardModel[] Rewards { get; set; }

        public SpinPaylineModel[] Paylines { get; set; }

        public ScatteredSymbolsModel ScatteredSymbols { get; set; }
    }
}
