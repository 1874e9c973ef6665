/*
 * A frame carrying payline wins, rewards and scattered-symbol hits. HasScatteredSymbols needs both
 * the model and a non-empty Cells array, so a model with no cells reads as no scatter.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class PaylineFrameModel : FrameModel, ISpinPaylinesInfo
    {
        public bool HasPaylines => !Paylines.IsNullOrEmpty();
        public bool HasScatteredSymbols => ScatteredSymbols != null && !ScatteredSymbols.Cells.IsNullOrEmpty();
        public BB.Features.Models.Rewards.RewardModel[] Rewards { get; set; }

        public SpinPaylineModel[] Paylines { get; set; }

        public ScatteredSymbolsModel ScatteredSymbols { get; set; }
    }
}
