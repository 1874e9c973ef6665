/*
 * Builds hit animations for wild symbols that land in a reel's configured hit zone when that reel
 * stops. The stop index is shifted to the one-based reel number used by the expanding-wild
 * settings and the sound names. Each hit-zone row whose symbol the symbols provider reports as
 * wild yields one batch that plays the "hit" state with that reel's custom sound.
 */
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.AnimationBehaviors;
using BB.Slots.Common.Sounds;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Services
{
	internal class WildHitAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
	{
		private const string HitAnimName = "hit";

		private readonly ISymbolsProvider _symbolsProvider;

		private readonly IMachineSoundModel _machineSoundModel;

		public WildHitAnimationBehavior(ISymbolsProvider symbolsProvider, IMachineSoundModel machineSoundModel)
		{
			_symbolsProvider = symbolsProvider;
			_machineSoundModel = machineSoundModel;
		}

		public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int reel, List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData)
		{
			// Stays empty, so no batches are produced, when the reel has no settings or an empty
			// hit zone.
			int[] hitZone = Array<int>.Empty;
			// Example: reel index 0 reads the settings for reel 1 and plays the sound hit_1.
			int correctedReel = reel + 1;
			ExpandingWildReelModel settingsForReel = apparatus.Model.Info.ClientBehavior.ExpandingWildSettings.GetSettingsForReel(correctedReel);
			if (!settingsForReel.Equals(ExpandingWildReelModel.Empty) && !settingsForReel.HitZone.IsNullOrEmpty())
			{
				hitZone = settingsForReel.HitZone;
			}
			foreach (int row in hitZone)
			{
				int activeId = strip[row].ActiveId;
				SymbolBundle symbolBundle = _symbolsProvider.Wrapper.FindSymbol(activeId);
				if (symbolBundle != null && symbolBundle.Description.IsWild)
				{
					yield return CreateAnimationBatch(reel, row, HitAnimName, true, _machineSoundModel.GetCustomSound($"hit_{correctedReel}"));
				}
			}
		}
	}
}
