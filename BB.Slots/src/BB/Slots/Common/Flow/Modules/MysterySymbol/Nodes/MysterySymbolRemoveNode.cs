/*
 * Reveals mystery symbols. When the symbols unit still carries any mystery-modified symbol, the
 * node plays the mystery_reveal sound, removes the mystery overlays using the apparatus's normal
 * and appear animation names, and then aborts running animations unless cancelled. With no mystery
 * symbols it returns Skipped; otherwise its result reflects whether the token was cancelled.
 */
namespace BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes
{
	using Graph;
	using Sounds;
	using System.Threading;
	using System.Threading.Tasks;
	using BB.Slots.Common.Data;
	using Reels;
	using Reels.Units;

	internal class MysterySymbolRemoveNode : IFlowNode<EmptyNodeResult>
	{
		private readonly IMachineSoundModel _machineSoundModel;

		public MysterySymbolRemoveNode(IMachineSoundModel machineSoundModel)
		{
			_machineSoundModel = machineSoundModel;
		}

		public static readonly IFlowTaskSource<MysterySymbolRemoveNode, EmptyNodeResult> TaskSource = FlowTaskSource<MysterySymbolRemoveNode, EmptyNodeResult>
			.WithTask((s, a, t) => s.ExecuteAsync(a, t));

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
		{
			// With nothing to reveal, no sound plays and no animation is touched.
			if(!apparatus.GetSymbolsUnit().HaveModifier(SymbolModifier.Mystery))
				return EmptyNodeResult.Skipped;

			_machineSoundModel.GetCustomSound("mystery_reveal").Play();
			// The reveal is awaited in full before the animation abort below, so that abort only
			// hits animations still running after the overlays are gone.
			await apparatus.GetSymbolsUnit().RemoveOverlaySymbolsByModifierAsync(SymbolModifier.Mystery,
			                                                                     new OverlaySymbolTransformData(
				                                                                     apparatus.AnimationNaming.GetAnimationName(true),
				                                                                     apparatus.AnimationNaming.GetAppearAnimationName(),
				                                                                     true), token);
			if(!token.IsCancellationRequested)
				apparatus.GetAnimationUnit().AbortAllAnimations(); // otherwise they finished before remove could start

			return EmptyNodeResult.FromTokenState(token);
		}
	}
}
