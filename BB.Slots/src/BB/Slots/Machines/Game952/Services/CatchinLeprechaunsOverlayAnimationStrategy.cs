/*
 * Shows and removes personal progressive overlay symbols on the reels. ApplyOverlayAsync maps each
 * covered symbol's from-id to its to-id and places those symbols on top as overlays, finishing at
 * once. RemoveOverlayAsync plays the reveal sound and awaits removal of the overlay at a single
 * position, using the disappear and default animations from the apparatus naming.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using Core.Utils;
using Monosyne;

namespace BB.Slots.Machines.Game952.Services
{
    // ReSharper disable once InconsistentNaming
    internal class CatchinLeprechaunsOverlayAnimationStrategy : IPersonalProgressiveV2OverlayAnimationStrategy
    {
        private readonly IMachineSoundModel _machineSoundModel;

        public CatchinLeprechaunsOverlayAnimationStrategy(IMachineSoundModel machineSoundModel)
        {
            _machineSoundModel = machineSoundModel;
        }

        public Task ApplyOverlayAsync(IApparatus apparatus, PersonalProgressiveV2OverlayData overlayData, CancellationToken stopToken)
        {
            var coveredSymbols = overlayData.ProgressData.CoveredSymbols;
            // An empty array skips the call entirely. ToDictionary throws if two covered symbols
            // share a FromSymbolId.
            if (coveredSymbols.Length != 0)
            {
                apparatus.GetSymbolsUnit().SetReferenceSymbolsOnTop(
                    coveredSymbols.ToDictionary(cs => cs.FromSymbolId, cs => cs.ToSymbolId),
                    SymbolModifier.Overlay
                );
            }
            
            // Nothing is awaited here, so the returned task is already complete.
            return TaskUtils.CompletedTask;
        }

        public async Task RemoveOverlayAsync(IApparatus apparatus, Point position, CancellationToken stopToken)
        {
            var symbolsUnit = apparatus.GetSymbolsUnit();
            // The sound starts before the removal is awaited, so it plays during the disappear
            // animation.
            _machineSoundModel.GetCustomSound("progress_reveal").Play(true);
            await symbolsUnit.RemoveOverlaySymbolsByPositionsAsync(
                new[] { position },
                new OverlaySymbolTransformData(apparatus.AnimationNaming.GetDisappearAnimationName(), apparatus.AnimationNaming.GetDefaultAnimationName(), false),
                stopToken);
        }
    }
}
