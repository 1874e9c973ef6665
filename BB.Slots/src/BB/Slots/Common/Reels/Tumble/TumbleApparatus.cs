/*
 * TumbleApparatus is an Apparatus subclass that passes every constructor argument to the base
 * constructor unchanged. It adds no fields, overrides or logic of its own, so it behaves exactly
 * like Apparatus.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Tumble;
using BB.Slots.Common.Views;
using Monosyne;

namespace BB.Slots.Common.Reels.Tumble
{
    internal class TumbleApparatus : Apparatus
    {
        /// <summary>
        /// The argument order must match the base constructor, because all eleven values are passed
        /// through positionally.
        /// </summary>
        public TumbleApparatus(
            Game game,
            ApparatusModel model,
            SymbolModel[] symbols,
            SwappingSymbolModel[] swappingSymbols,
            IFramePulse pulse,
            IBackgroundGroupView backGroup,
            ISymbolsProvider symbolsProvider,
            IMachineSoundModel soundModel,
            IAnticipatorPresenter anticipatorPresenter,
            ISymbolNameConvention animationNaming,
            IApparatusReelFactory apparatusReelFactory)
            : base(game, model, symbols, swappingSymbols, pulse, backGroup, symbolsProvider, soundModel, anticipatorPresenter, animationNaming, apparatusReelFactory)
        {
            
        }
    }
}
