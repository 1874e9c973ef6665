/*
 * Spin payline data with flags for whether paylines and scattered symbols are present, alongside
 * the rewards, the paylines and the scattered symbols model.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public interface ISpinPaylinesInfo
    {
        bool HasPaylines { get; }
        bool HasScatteredSymbols { get; }
        RewardModel[] Rewards { get; }
        SpinPaylineModel[] Paylines { get; }
        ScatteredSymbolsModel ScatteredSymbols { get; }
    }
}
