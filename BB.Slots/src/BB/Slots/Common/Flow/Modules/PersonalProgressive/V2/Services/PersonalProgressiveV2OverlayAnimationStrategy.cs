/*
 * Places and removes personal progressive overlay symbols on an apparatus's symbols unit. Applying
 * is synchronous: it sets overlay symbols at the frame's overlay reels and the spin's stop
 * indexes, and swaps covered symbols for their replacements. Removing works on one position and
 * may take two steps, the second with a sound and a disappear animation.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Slots.Common.Data;
    using Core.Utils;
    using Data;
    using Reels;
    using Reels.Units;
    using Sounds;

    internal class PersonalProgressiveV2OverlayAnimationStrategy : IPersonalProgressiveV2OverlayAnimationStrategy
    {
        private readonly IMachineSoundModel _machineSoundModel;

        public PersonalProgressiveV2OverlayAnimationStrategy(IMachineSoundModel machineSoundModel)
        {
            _machineSoundModel = machineSoundModel;
        }

        public Task ApplyOverlayAsync(IApparatus apparatus, PersonalProgressiveV2OverlayData overlayData,
            CancellationToken stopToken)
        {
            apparatus.GetSymbolsUnit().SetOverlaySymbols(overlayData.ProgressData.OverlayInfo,
                overlayData.SpinData.ReelStopIndexes);

            var coveredSymbols = overlayData.ProgressData.CoveredSymbols;
            // Maps each covered FromSymbolId to its ToSymbolId. ToDictionary throws if a
            // FromSymbolId repeats, so each must appear once.
            if (coveredSymbols.Any())
            {
                apparatus.GetSymbolsUnit().SetReferenceSymbolsOnTop(coveredSymbols.ToDictionary(cs => cs.FromSymbolId,
                        cs => cs.ToSymbolId),
                    SymbolModifier.Overlay);
            }

            // Nothing is awaited, so an already completed task is returned and the stop token is
            // not used here.
            return TaskUtils.CompletedTask;
        }

        public async Task RemoveOverlayAsync(IApparatus apparatus, Monosyne.Point position, CancellationToken stopToken)
        {
            var symbolUnit = apparatus.GetSymbolsUnit();

            await symbolUnit.RemoveOverlaySymbolsByPositionsAsync(new[] { position },
                new OverlaySymbolTransformData(apparatus.AnimationNaming.GetDefaultAnimationName(),
                    apparatus.AnimationNaming.GetDefaultAnimationName(), true),
                stopToken);

            // After the first removal, a symbol still marked Swap at that position gets a second
            // removal with the disappear animation and the "progress_reveal" sound.
            if (symbolUnit.GetSymbolByPosition(position).Modifier == SymbolModifier.Swap)
            {
                _machineSoundModel.GetCustomSound("progress_reveal").Play(true);

                await symbolUnit.RemoveOverlaySymbolsByPositionsAsync(new[] { position },
                    new OverlaySymbolTransformData(
                        apparatus.AnimationNaming.GetDisappearAnimationName(),
                        apparatus.AnimationNaming.GetDefaultAnimationName(),
                        true),
                    stopToken);
            }
        }
    }
}
